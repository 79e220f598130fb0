-- Part of the SQL Server stand-in (development and tests only): the ERP's tables, as PostgreSQL DDL
-- with only the columns that the program and its SQL templates use, and a few sample rows.

-- T-SQL joins strings with +
create operator + (leftarg = text, rightarg = text, function = textcat);

create table kh__Kontrahent (
  kh_Id int primary key,
  kh_Symbol varchar(20) not null,
  kh_Pole1 varchar(50) not null default '',
  kh_Pole2 varchar(50) not null default '',
  kh_Pole3 varchar(50) not null default '',
  kh_Pole4 varchar(50) not null default '',
  kh_Pole5 varchar(50) not null default '',
  kh_Pole6 varchar(50) not null default '',
  kh_Pole7 varchar(50) not null default '',
  kh_Pole8 varchar(50) not null default '',
  kh_DataDodania timestamp(3) not null,
  kh_IdOpiekun int,
  kh_Komunikat varchar(1000) not null default ''
);

create table adr__Ewid (
  adr_IdObiektu int not null,
  adr_TypAdresu int not null,
  adr_NazwaPelna varchar(255) not null,
  adr_Miejscowosc varchar(60) not null default '',
  adr_Ulica varchar(60) not null default '',
  adr_NrDomu varchar(10) not null default '',
  adr_NrLokalu varchar(10) not null default '',
  adr_Telefon varchar(35) not null default '',
  adr_NIP varchar(20) not null default ''
);

create table pd_Uzytkownik (
  uz_Id int primary key,
  uz_Imie varchar(40) not null,
  uz_Nazwisko varchar(40) not null
);

create table dok__Dokument (
  dok_Id int primary key,
  dok_NrPelny varchar(30) not null,
  dok_OdbiorcaId int not null,
  dok_DataWyst timestamp(3) not null,
  dok_WartBrutto numeric(19,4) not null,
  dok_Rabat numeric(19,4) not null default 0
);

insert into pd_Uzytkownik values (1, 'Anna', 'Kowalczyk');

insert into kh__Kontrahent (kh_Id, kh_Symbol, kh_DataDodania, kh_IdOpiekun) values
  (1, 'ADAMSKI', '2024-03-01', 1),
  (2, 'BOREK', '2024-05-12', null),
  (3, 'CIESLAK', '2025-01-20', null),
  (4, 'DUDEK', '2025-06-02', null),
  (5, 'NOWAK', '2025-09-15', null);

insert into adr__Ewid values
  (1, 1, 'Jan Adamski', 'Kraków', 'Długa', '5', '', '601 100 200', '6761000001'),
  (2, 1, 'Borek Sp. z o.o.', 'Wieliczka', 'Polna', '12', '3', '12 400 50 60', '6832000002'),
  (3, 1, 'Ewa Cieślak', 'Kraków', 'Łokietka', '20', '7', '602 300 400', ''),
  (4, 1, 'Piotr Dudek', 'Skawina', 'Rynek', '1', '', '603 500 600', ''),
  (5, 1, 'Łukasz Nowak', 'Niepołomice', 'Zielona', '8', '', '604 700 800', '');

insert into dok__Dokument values
  (1, 'PA 1/2026', 1, '2026-01-10', 1230.00, 0),
  (2, 'FS 4/2026', 1, '2026-03-05', 500.00, 5),
  (3, 'PA 7/2026', 2, '2026-02-01', 2000.00, 0),
  (4, 'PA 9/2026', 3, '2026-04-18', 350.00, 0),
  (5, 'FS 12/2026', 5, '2026-06-30', 780.00, 10);

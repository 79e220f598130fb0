-- Tabele programu lojalnościowego. Skrypt uruchamia się raz, na bazie danych systemu ERP.

create table nex_loj_grupy (
  nex_gr_id int identity(1,1) not null,
  nex_gr_nazwa varchar(20) not null,
  nex_gr_granica money not null,
  nex_gr_pkt money not null,
  nex_gr_del int not null,
  nex_gr_rabat int not null
);

create table nex_loj_nagrody (
  nex_nag_symbol varchar(20) not null primary key,
  nex_nag_nazwa varchar(255) not null,
  nex_nag_opis varchar(1800) not null,
  nex_nag_pkt money not null,
  nex_nag_del int not null,
  nex_nag_aktywna int not null
);

create table nex_loj_KH (
  loj_kh_id int not null primary key,
  loj_kh_symbol varchar(20) not null,
  loj_kh_polecajacy varchar(20) not null,
  loj_kh_data varchar(8) not null
);

create table nex_loj_pozycje (
  nex_ob_id int identity(1,1) not null,
  nex_ob_KHsymbol varchar(20) not null,
  nex_ob_Termin datetime not null,
  nex_ob_PunktyPlus money not null,
  nex_ob_PunktyMinus money not null,
  nex_ob_Opis varchar(1800) not null
);

create table nex_loj_wydruki (
  wyd_rodzaj varchar(20) not null primary key,
  wyd_tresc varchar(max) not null
);

insert into nex_loj_wydruki (wyd_rodzaj, wyd_tresc) values ('umowa 01',
'<h2>Regulamin programu lojalnościowego</h2>Uczestnik: {klient}<br><br>1. Za zakupy uczestnik otrzymuje punkty według zasad programu.<br>2. Zebrane punkty można wymienić na nagrody z listy nagród.<br>3. Punkty nie podlegają wymianie na gotówkę.<br><br>Podpis uczestnika: ..............................');

insert into nex_loj_wydruki (wyd_rodzaj, wyd_tresc) values ('nagroda 01',
'<h2>Protokół wydania nagrody</h2>Nagroda: {nagroda}<br>Wykorzystane punkty: {punkty}<br><br>Nagrodę odebrałem: ..............................');

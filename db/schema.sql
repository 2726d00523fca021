create table exchange (id int primary key, code text not null);
create table nganh (id int primary key, name text not null, parent_id int);
create table company (code text primary key, name text not null, exchange_id int not null, nganh_id int not null, bctc_type int not null default 1, shares bigint not null, summary text);
-- prices of stocks, and of the exchanges' indices under the exchange's code
create table price (code text, date date, open numeric, high numeric, low numeric, close numeric, change numeric, volume bigint, value numeric,
  buy_orders int, sell_orders int, buy_volume bigint, sell_volume bigint, nn_buy bigint, nn_sell bigint, primary key (code, date));
create table world_index (code text, name text, date date, value numeric, change numeric, primary key (code, date));
create table exchange_rate (code text, date date, buy numeric, sell numeric, primary key (code, date));
create table news (id int primary key, code text, type int not null, title text not null, summary text, date timestamp not null);
create table event (code text not null, type int not null, cate int not null, title text, rate text, date date not null, exec_date date);
create table term (term_id int primary key, title text not null, content text, views int not null default 0);
create table person (code text primary key, name text not null, info text);
create table company_person (company_code text, person_code text, position text, shares bigint, special boolean not null default false);
-- kind: 1 subsidiary, 2 owner, 3 shareholder
create table company_link (code text, kind int, name text, pct numeric);
-- report: 1 income (kqkd), 2 balance sheet (cdkt), 3 ratios (cstc), 4 targets, 5-7 bank debt by group, limit, lending; quarter 0 is the year
create table finance (code text, report int, year int, quarter int, item text, value numeric, chart boolean not null default false);
create table bcpt_source (id int primary key, name text);
create table bcpt (id int primary key, code text, source_id int, title text, date date, url text);
create table finance_file (code text, title text, date date, url text);
create table stats_request (code text, date timestamp not null default now());

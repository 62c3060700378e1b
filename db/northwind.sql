-- The Northwind database's Orders table, as far as MyTest.aspx reads it (through stubs/TdsServer).
create table orders (
    orderid int primary key,
    shipname varchar(40),
    shipaddress varchar(60)
);

insert into orders values
    (10248, 'Vins et alcools Chevalier', '59 rue de l''Abbaye'),
    (10249, 'Toms Spezialitäten', 'Luisenstr. 48'),
    (10250, 'Hanari Carnes', 'Rua do Paço, 67');

-- Sample schema for the SQL Server stand-in: CREATE TABLE statements, run as they are by SQLite.
CREATE TABLE Customers (CustomerId int PRIMARY KEY, Name nvarchar(50) NOT NULL, City varchar(30), Active bit, Joined datetime, Notes ntext);
CREATE TABLE Products (ProductId int NOT NULL PRIMARY KEY, Code char(8), Stock smallint, Price money, Weight numeric(8,2), Description text);
CREATE TABLE OrderLog (LogId int, Quantity smallint, Amount money, Note nvarchar(100), ProductId int REFERENCES Products (ProductId));

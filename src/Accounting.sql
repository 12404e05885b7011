create table tblBank (BankID int, BankName nvarchar(50));
create table tblAccountInfo (AccountNo char(10), AccountName nvarchar(50));

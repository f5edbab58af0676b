CREATE TABLE IF NOT EXISTS [Account] (
    [id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [accountname] nvarchar(50),
    [pwd] nvarchar(50),
    [state] nvarchar(50),
    [GUID] nvarchar(50),
    [type] nvarchar(50),
    [ip] nvarchar(50),
    [address] nvarchar(100),
    [endtime] datetime NOT NULL,
    [stop] bit,
    [logintime] datetime,
    [logouttime] datetime,
    [Ticks] bigint
);
CREATE TABLE IF NOT EXISTS [Card] (
    [id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [cardtype] nvarchar(50),
    [price] decimal(18, 2) NOT NULL
);
CREATE TABLE IF NOT EXISTS [Message] (
    [id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [msg] nvarchar(500)
);

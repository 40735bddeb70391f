-- SQLite schema of the general database (generalEntities): the tables and columns that the plug-in maps.

CREATE TABLE EntityCompanyCode (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ReferenceID TEXT,
    ReferenceName TEXT,
    PlugIn TEXT,
    CompanyID INTEGER,
    ReferenceType TEXT
);

-- SQLite schema of the drafting database (draftingEntities): the tables and columns that the plug-in maps.

CREATE TABLE Assembly (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    ProjectID INTEGER,
    BlockName TEXT,
    Description TEXT
);

CREATE TABLE AssemblyPart (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    AssemblyID INTEGER,
    AttributeKey TEXT,
    AttributeValue TEXT,
    CustomName TEXT
);

CREATE TABLE DraftingCompany (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT
);

CREATE TABLE DraftingFrame (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Number INTEGER,
    Position REAL,
    ProjectID INTEGER,
    NumberV2 REAL
);

CREATE TABLE DraftingParameter (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    Value TEXT,
    Info TEXT
);

CREATE TABLE DraftingProject (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    ServerID INTEGER,
    ShipyardID INTEGER,
    Length REAL,
    Beam REAL,
    Draught REAL,
    Mastori INTEGER,
    BlockCount INTEGER,
    FrameSpacing INTEGER,
    UiName TEXT,
    AddedBy INTEGER,
    xMin INTEGER,
    zMin INTEGER
);

CREATE TABLE DraftingShipyard (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    UiName TEXT,
    ServerID INTEGER,
    AddedBy INTEGER
);

CREATE TABLE DraftingUser (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    FirstLetters TEXT,
    AddedBy INTEGER
);

CREATE TABLE DrawingSystem (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    Code TEXT,
    AddedBy INTEGER
);

CREATE TABLE DrawingType (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    Number INTEGER,
    AddedBy INTEGER,
    ParentNumber INTEGER,
    ParentName TEXT,
    YachtType TEXT,
    CE BIT,
    RINA BIT,
    BV BIT
);

CREATE TABLE ndDiagramType (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT
);

CREATE TABLE ndProjectDiagramType (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ProjectID INTEGER,
    DiagramTypeID INTEGER,
    StructureTypeID INTEGER
);

CREATE TABLE ndStructureType (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT
);

CREATE TABLE SaveScene (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    Systems TEXT,
    LookingTo TEXT,
    Date DATETIME,
    ProjectID INTEGER,
    x1 REAL,
    x2 REAL,
    y1 REAL,
    y2 REAL,
    z1 REAL,
    z2 REAL,
    BlockName TEXT,
    ModelPoints BLOB,
    PointList BLOB
);

CREATE TABLE Serialized (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    Standard TEXT,
    Type TEXT,
    Data BLOB
);

CREATE TABLE SubAssembly (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    MasterAssemblyID INTEGER,
    ChildAssemblyID INTEGER
);

-- The diagram types that the plug-in numbers 0 to 3 (repoDiagramType.GetObject).
INSERT INTO ndDiagramType (ID, Name) VALUES (0, 'Side'), (1, 'Frame'), (2, 'Top'), (3, 'Isometric');

-- SQLite schema of the steeler database (steelerEntities): the tables and columns that the plug-in maps.

CREATE TABLE CurveTable (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    PartID TEXT,
    CurveID TEXT,
    CurveData BLOB,
    UnrolledData BLOB,
    ProjectID INTEGER
);

CREATE TABLE CutoutTable (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    PartID TEXT,
    CutoutID TEXT,
    CutoutData BLOB,
    UnrolledData BLOB,
    ProjectID INTEGER
);

CREATE TABLE Marker (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    markingPartID TEXT,
    containerPartID TEXT,
    fromStiffener BIT,
    markingPartCustomName TEXT,
    ProjectID INTEGER
);

CREATE TABLE nsBlock (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    ProjectID INTEGER
);

CREATE TABLE nsMaterial (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    Density REAL
);

CREATE TABLE PartList (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    PartID TEXT,
    BlockNo TEXT,
    ProjectID INTEGER,
    Thickness NUMERIC, -- NUMERIC, not REAL: a whole thickness is kept as an integer, so its text is "10" as SQL Server gives for a float, not SQLite's "10.0" (getPartObjectsOfBlocks parses it as an int)
    Weight REAL,
    lcgM REAL,
    tcgM REAL,
    vcgM REAL,
    MaterialID INTEGER
);

CREATE TABLE Profile (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ProfileID INTEGER,
    BlockID INTEGER,
    PlaneData BLOB,
    CurveData BLOB,
    MaterialID INTEGER,
    Number INTEGER,
    StartPointData BLOB,
    EndPointData BLOB,
    StartCut TEXT,
    EndCut TEXT,
    StartExtension REAL,
    EndExtension REAL
);

CREATE TABLE ProfileTypes (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    ProfileData BLOB,
    w REAL,
    h REAL,
    w2 REAL,
    h2 REAL,
    hpC REAL,
    hpR REAL,
    Type TEXT,
    AddedBy INTEGER,
    ShowTo INTEGER
);

CREATE TABLE ProjectList (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ProjectName TEXT,
    Lenght REAL,
    Beam REAL,
    Draught REAL,
    BlockCount INTEGER,
    Mastori REAL,
    FrameSpacing REAL,
    HullNumber TEXT,
    Number TEXT,
    CompanyID INTEGER,
    Shipyard TEXT,
    CreateDate DATETIME
);

CREATE TABLE SeparateStiffenerTable (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    PartID TEXT,
    ProfileType TEXT,
    Throw TEXT,
    InOut TEXT,
    refCurve BLOB,
    StiffenerID INTEGER,
    PartListID INTEGER,
    onSweepLine BIT,
    ProjectID INTEGER,
    StartPos INTEGER,
    EndPos INTEGER,
    RefCrvAxis TEXT,
    StartCutType TEXT,
    EndCutType TEXT,
    facePlateMoveAmount REAL,
    Orientation TEXT,
    LimberCutType TEXT,
    Extension REAL,
    Number INTEGER,
    ExtensionStart REAL,
    StartPosV2 REAL,
    EndPosV2 REAL,
    NeutralAxisLength REAL,
    Document TEXT,
    CustomName TEXT,
    CustomNameType TEXT
);

CREATE TABLE SteelerCompany (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT
);

CREATE TABLE SteelerFrame (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Number INTEGER,
    Position REAL,
    ProjectID INTEGER,
    NumberV2 REAL
);

CREATE TABLE StiffenerCustomCutout (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    StiffenerID INTEGER,
    Type TEXT,
    Radius REAL,
    Width REAL,
    Height REAL,
    CenterLocation TEXT
);

CREATE TABLE SurfaceTable (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    PartID TEXT,
    SurfaceData BLOB,
    UnrollData BLOB,
    SurfaceID TEXT,
    ProjectID INTEGER
);

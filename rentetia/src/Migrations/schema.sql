-- Schema of DocumentContext: the tables and columns that Entity Framework's conventions map the
-- models to. AutomaticUpdater.updateDatabase runs it; it creates only what is missing.
CREATE TABLE IF NOT EXISTS Documents (
    DocumentID INTEGER PRIMARY KEY,
    Guid TEXT,
    Name TEXT,
    Type INTEGER NOT NULL,
    IsFolder BIT NOT NULL,
    Version INTEGER NOT NULL,
    DocumentDate DATETIME NOT NULL,
    RegisterDate DATETIME NOT NULL,
    AccessDate DATETIME NOT NULL,
    Parent_DocumentID INTEGER
);

CREATE TABLE IF NOT EXISTS Attachments (
    AttachmentID INTEGER PRIMARY KEY,
    DocumentID INTEGER NOT NULL
);

CREATE TABLE IF NOT EXISTS Properties (
    PropertyID INTEGER PRIMARY KEY,
    Parent_PropertyID INTEGER
);

CREATE TABLE IF NOT EXISTS PropertyDocuments (
    Property_PropertyID INTEGER NOT NULL,
    Document_DocumentID INTEGER NOT NULL,
    PRIMARY KEY (Property_PropertyID, Document_DocumentID)
);

-- DalleLia schema (MariaDB, run with lower_case_table_names=1): every table and view that the
-- models and the repositories' SQL name.

CREATE TABLE departments (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(100),
    Responsible INT NOT NULL
);

CREATE TABLE phonetypes (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(50)
);

CREATE TABLE users (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Username VARCHAR(50) NOT NULL UNIQUE,
    Password VARCHAR(64),
    Firstname VARCHAR(100),
    Lastname VARCHAR(100),
    Email VARCHAR(255),
    Title VARCHAR(100),
    Address VARCHAR(255),
    Zip VARCHAR(20),
    City VARCHAR(100),
    Phone1 VARCHAR(50),
    Phone2 VARCHAR(50),
    Phone3 VARCHAR(50),
    Phone4 VARCHAR(50),
    Phone5 VARCHAR(50),
    PhoneType1 INT,
    PhoneType2 INT,
    PhoneType3 INT,
    PhoneType4 INT,
    PhoneType5 INT,
    DepartmentId INT,
    LastLogin DATETIME,
    NumberOfLogin INT,
    Created DATETIME NOT NULL,
    CreatedBy VARCHAR(50),
    Changed DATETIME,
    ChangedBy VARCHAR(50)
);

CREATE VIEW usersview AS SELECT * FROM users;

CREATE TABLE roles (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(50) NOT NULL
);

CREATE TABLE userroles (
    UserId INT NOT NULL,
    RoleId INT NOT NULL,
    PRIMARY KEY (UserId, RoleId)
);

CREATE VIEW userroleview AS
    SELECT u.Username, r.Name
    FROM userroles ur JOIN users u ON u.Id = ur.UserId JOIN roles r ON r.Id = ur.RoleId;

CREATE TABLE deviations (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    DeviationType INT,
    IsAnonymous TINYINT(1),
    Subject VARCHAR(255),
    ProblemToSolve TEXT,
    Solution TEXT,
    Created DATETIME NOT NULL,
    CreatedBy VARCHAR(50),
    Updated DATETIME NOT NULL,
    UpdatedBy VARCHAR(50)
);

CREATE TABLE userdeviations (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    UserId INT NOT NULL,
    DeviationId INT NOT NULL,
    OwnerFromDate DATETIME NOT NULL
);

-- CurrentState names the DeviationTypeEnum value of DeviationType.
CREATE VIEW deviationsview AS
    SELECT d.Id, ud.UserId, d.IsAnonymous, d.DeviationType,
        CASE d.DeviationType WHEN 1 THEN 'Draft' WHEN 2 THEN 'Unhandled' WHEN 3 THEN 'Postponed' WHEN 4 THEN 'Pending' END AS CurrentState,
        d.Subject, d.Created, d.CreatedBy, d.Updated, d.UpdatedBy
    FROM deviations d JOIN userdeviations ud ON ud.DeviationId = d.Id;

CREATE TABLE uploadedfiles (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    DeviationId INT NOT NULL,
    Filename VARCHAR(255),
    FileExtension VARCHAR(20),
    FileContentType VARCHAR(100),
    Filesize INT,
    FileContent LONGBLOB
);

CREATE TABLE news (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Title VARCHAR(255),
    Content TEXT,
    Published TINYINT(1) NOT NULL,
    Created DATETIME NOT NULL,
    CreatedBy VARCHAR(50),
    Updated DATETIME NOT NULL,
    UpdatedBy VARCHAR(50)
);

INSERT INTO roles (Name) VALUES ('Administrator'), ('User');
INSERT INTO phonetypes (Name) VALUES ('Work'), ('Mobile'), ('Home');

-- Schema of the CAP database (PostgreSQL 15). Loaded by the database owner, no superuser needed.

-- The given T-SQL ISNULL(a, b), as printreport passes it to GetCommonValue.
CREATE FUNCTION isnull(anyelement, anyelement) RETURNS anyelement
    LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)';
CREATE FUNCTION isnull(text, text) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)';

CREATE TABLE college (
    collegeid       integer PRIMARY KEY,
    collegename     varchar(200) NOT NULL,
    collegeaddress  varchar(300),
    collegecode     varchar(20) NOT NULL,
    phoneno         varchar(50),
    shortname       varchar(50),
    universityplace varchar(100),
    approvedby      varchar(100),
    affiliatedto    varchar(200),
    acadamicyear    varchar(20)
);

CREATE TABLE courses (
    courseid   integer PRIMARY KEY,
    coursename varchar(100) NOT NULL,
    isactive   boolean NOT NULL DEFAULT true
);

CREATE TABLE branches (
    branchid     integer PRIMARY KEY,
    courseid     integer NOT NULL REFERENCES courses,
    branchname   varchar(100) NOT NULL,
    branchcode   varchar(20) NOT NULL,
    noofsections integer NOT NULL DEFAULT 1
);

-- The batches (year of joining) of a course; the first is the course's start batch.
CREATE TABLE batches (
    courseid   integer NOT NULL REFERENCES courses,
    batch      integer NOT NULL,
    examsystem varchar(20),
    PRIMARY KEY (courseid, batch)
);

-- A semester holds the batch now studying in it, or none.
CREATE TABLE semesters (
    semesterid   integer PRIMARY KEY,
    courseid     integer NOT NULL REFERENCES courses,
    semester     integer NOT NULL,
    semestername varchar(50) NOT NULL,
    batch        integer
);

CREATE TABLE years (
    yearid   integer PRIMARY KEY,
    courseid integer NOT NULL REFERENCES courses,
    yearname varchar(50) NOT NULL
);

-- Sections of a branch for one batch, where they differ from branches.noofsections.
CREATE TABLE branchsections (
    branchid     integer NOT NULL REFERENCES branches,
    batch        integer NOT NULL,
    noofsections integer NOT NULL,
    PRIMARY KEY (branchid, batch)
);

CREATE TABLE subjects (
    subjectid   integer PRIMARY KEY,
    courseid    integer NOT NULL REFERENCES courses,
    branchid    integer NOT NULL REFERENCES branches,
    semesterid  integer NOT NULL REFERENCES semesters,
    batch       integer,              -- NULL: every batch
    subjectname varchar(100) NOT NULL
);

CREATE TABLE internalexams (
    examid     integer PRIMARY KEY,
    courseid   integer NOT NULL REFERENCES courses,
    semesterid integer REFERENCES semesters,   -- NULL: every semester
    examname   varchar(100) NOT NULL
);

-- Fee types (revenue heads) of a course, batch and year.
CREATE TABLE feetypes (
    revenueid   integer PRIMARY KEY,
    revenuename varchar(100) NOT NULL,
    courseid    integer NOT NULL REFERENCES courses,
    batch       integer NOT NULL,
    yearid      integer NOT NULL REFERENCES years,
    isactive    boolean NOT NULL DEFAULT true
);

CREATE TABLE seattypes (
    seattypeid    integer PRIMARY KEY,
    seattype      varchar(50) NOT NULL,
    seattypevalue varchar(20) NOT NULL
);

CREATE TABLE departments (
    departmentid   integer PRIMARY KEY,
    departmentname varchar(100) NOT NULL
);

CREATE TABLE designations (
    designationid   integer PRIMARY KEY,
    designation     varchar(100) NOT NULL,
    designationtype char(1) NOT NULL   -- T teaching, N non-teaching
);

CREATE TABLE levels (
    levelid   integer PRIMARY KEY,
    levelname varchar(50) NOT NULL       -- 1 administrator, 2 staff
);

-- Passwords as General.EncryptFromBase64String writes them; the licence columns hold
-- what the licence key writes, and are empty until a licence is given.
CREATE TABLE employees (
    employeeid    integer PRIMARY KEY,
    employeecode  varchar(20) NOT NULL UNIQUE,
    employeename  varchar(100) NOT NULL,
    password      varchar(200) NOT NULL,
    departmentid  integer REFERENCES departments,
    designationid integer REFERENCES designations,
    levelid       integer NOT NULL REFERENCES levels,
    dob           date,
    photo         varchar(200),
    licensesdate  varchar(200),
    licenseedate  varchar(200),
    licensedays   varchar(200)
);

-- What a staff member teaches: the courses, branches and semesters he sees.
CREATE TABLE staffcourses (
    employeeid integer NOT NULL REFERENCES employees,
    courseid   integer NOT NULL REFERENCES courses,
    branchid   integer NOT NULL REFERENCES branches,
    semesterid integer NOT NULL REFERENCES semesters,
    PRIMARY KEY (employeeid, branchid, semesterid)
);

CREATE TABLE students (
    studentid      integer PRIMARY KEY,
    rollno         varchar(20) NOT NULL UNIQUE,
    studentname    varchar(100) NOT NULL,
    gender         char(1),
    dob            date,
    password       varchar(200) NOT NULL,
    parentpassword varchar(200) NOT NULL,
    courseid       integer REFERENCES courses,
    branchid       integer REFERENCES branches,
    semesterid     integer REFERENCES semesters,
    section        integer,
    photo          varchar(200)
);

CREATE TABLE chairman (
    loginid  varchar(50) PRIMARY KEY,
    password varchar(200) NOT NULL
);

CREATE TABLE modules (
    moduleid   integer PRIMARY KEY,
    modulename varchar(50) NOT NULL
);

-- A screen with no link page and no parent is a menu heading over its sub-screens.
CREATE TABLE screens (
    screenid   integer PRIMARY KEY,
    screenname varchar(400) NOT NULL,
    linkpage   varchar(400),
    parentid   integer REFERENCES screens,
    moduleid   integer NOT NULL REFERENCES modules
);

CREATE TABLE usermodules (
    employeeid integer NOT NULL REFERENCES employees,
    moduleid   integer NOT NULL REFERENCES modules,
    PRIMARY KEY (employeeid, moduleid)
);

CREATE TABLE userscreens (
    employeeid      integer NOT NULL REFERENCES employees,
    screenid        integer NOT NULL REFERENCES screens,
    allowread       boolean NOT NULL DEFAULT false,
    allownew        boolean NOT NULL DEFAULT false,
    allowedit       boolean NOT NULL DEFAULT false,
    allowdelete     boolean NOT NULL DEFAULT false,
    allowprint      boolean NOT NULL DEFAULT false,
    allowall        boolean NOT NULL DEFAULT false,
    showalldeptdata boolean NOT NULL DEFAULT false,
    PRIMARY KEY (employeeid, screenid)
);

CREATE TABLE studentscreens (
    screenid   integer PRIMARY KEY,
    screenname varchar(100) NOT NULL,
    linkpage   varchar(200),
    isshow     integer NOT NULL DEFAULT 1
);

CREATE TABLE tbl_news_feed (
    id          integer PRIMARY KEY,
    header      varchar(200) NOT NULL,
    story       text,
    createddate date NOT NULL
);

-- The years in which a user (employee code or roll number) saw the birthday greeting.
CREATE TABLE greetingviewed (
    usercode varchar(20) NOT NULL,
    year     integer NOT NULL,
    PRIMARY KEY (usercode, year)
);

CREATE TABLE locations (
    locationid   integer PRIMARY KEY,
    locationname varchar(100) NOT NULL,
    locationtype char(1) NOT NULL,          -- S state, D district, M mandal
    parentid     integer NOT NULL DEFAULT 0 -- 0 at the top
);

-- The SMS gateway, each value as the SMS key writes it.
CREATE TABLE smsdetails (
    smsurl          varchar(400),
    uidparamname    varchar(200),
    uidparamvalue   varchar(200),
    pwdparamname    varchar(200),
    pwdparamvalue   varchar(200),
    sidparamname    varchar(200),
    sidparamvalue   varchar(200),
    mobileparamname varchar(200),
    msgparamname    varchar(200),
    otherparams     varchar(400),
    balancelink     varchar(400)
);

CREATE TABLE receipts (
    receiptid     integer PRIMARY KEY,
    receiptno     integer NOT NULL,
    printreceiptno varchar(50) NOT NULL,
    recptdate     date NOT NULL,
    recptdetails  varchar(400),
    amount        numeric(12, 2) NOT NULL,
    paymentmode   varchar(20) NOT NULL,   -- Cash or Cheque
    chno          varchar(50),
    bank          varchar(100),
    grantname     varchar(100)
);

-- Printed reports: one collection is one exam hall at one session, with its students.
CREATE TABLE reportcollections (
    collectionid      varchar(20) PRIMARY KEY,
    examdate          date NOT NULL,
    strsession        varchar(50),
    course            varchar(100),
    yearsem           varchar(100),
    preexgroup        varchar(100),
    regulation        varchar(20),
    electivesub       varchar(100),
    examcenter        varchar(50),
    atttopheaderlabel varchar(200),
    attendancehdr     varchar(200),
    examcell          varchar(100),    -- printed under the signatures
    studentsreporting integer NOT NULL DEFAULT 0
);

CREATE TABLE reportstudents (
    collectionid varchar(20) NOT NULL REFERENCES reportcollections,
    htno         varchar(20) NOT NULL,
    studentid    integer NOT NULL REFERENCES students,
    statusname   varchar(20),
    absent       boolean NOT NULL DEFAULT false,
    PRIMARY KEY (collectionid, htno)
);

CREATE TABLE signatorylblmaster (
    headerlabel     varchar(100) NOT NULL,
    signatorytype   varchar(10) NOT NULL,
    revaluationtype varchar(10)
);

CREATE TABLE reportheaderlabels (
    headerid                   varchar(10) PRIMARY KEY,
    extractheadervariabletext varchar(200) NOT NULL
);

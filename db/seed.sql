-- Seed data: the plainest data that lets every page show something.
--
-- Sign-ins (passwords stored as General.EncryptFromBase64String writes them):
--   staff, level 1 (admin):   code ADMIN    password admin123
--   staff, level 2:           code EMP001   password staff123   (teaches B.Tech CSE)
--   staff, level 2:           code EMP002   password staff123   (teaches B.Tech ECE)
--   student / parent:         roll 10A01    password student1   parent password parent1
--   student / parent:         roll 10A02    password student2   parent password parent2
--   student / parent:         roll 10B01    password student3   parent password parent3
--   chairman (adminlogin):    id chairman   password chair123
-- No licence is held: the employees' licence columns are empty.
-- Screen names and link pages are plain, as they stand before updatescreenid.aspx encrypts them.

INSERT INTO college VALUES
    (1, 'Hillcrest College', 'Lakeside - 100001', 'HC01', '0100-200300', 'HCC',
     'Lakeside', 'AICTE', 'Lakeside Technological University', '2025-2026');

INSERT INTO courses VALUES (1, 'B.Tech', true), (2, 'MBA', true);

INSERT INTO branches VALUES
    (1, 1, 'Computer Science and Engineering', 'CSE', 2),
    (2, 1, 'Electronics and Communication Engineering', 'ECE', 1),
    (3, 2, 'Finance', 'FIN', 1),
    (4, 2, 'Marketing', 'MKT', 1);

INSERT INTO batches VALUES
    (1, 2021, 'R20'), (1, 2022, 'R20'), (1, 2023, 'R22'), (1, 2024, 'R22'), (1, 2025, 'R22'),
    (2, 2023, 'R22'), (2, 2024, 'R22'), (2, 2025, 'R24');

INSERT INTO semesters VALUES
    (1, 1, 1, 'I Year I Semester', 2025),
    (2, 1, 2, 'I Year II Semester', NULL),
    (3, 1, 3, 'II Year I Semester', 2024),
    (4, 1, 4, 'II Year II Semester', NULL),
    (5, 1, 5, 'III Year I Semester', 2023),
    (6, 1, 6, 'III Year II Semester', NULL),
    (7, 1, 7, 'IV Year I Semester', 2022),
    (8, 1, 8, 'IV Year II Semester', NULL),
    (9, 2, 1, 'I Year I Semester', 2025),
    (10, 2, 2, 'I Year II Semester', NULL),
    (11, 2, 3, 'II Year I Semester', 2024),
    (12, 2, 4, 'II Year II Semester', NULL);

INSERT INTO years VALUES
    (1, 1, 'I Year'), (2, 1, 'II Year'), (3, 1, 'III Year'), (4, 1, 'IV Year'),
    (5, 2, 'I Year'), (6, 2, 'II Year');

INSERT INTO branchsections VALUES (1, 2025, 3), (1, 2024, 2);

INSERT INTO subjects VALUES
    (1, 1, 1, 1, NULL, 'Mathematics - I'),
    (2, 1, 1, 1, NULL, 'Programming for Problem Solving'),
    (3, 1, 1, 1, NULL, 'Engineering Physics'),
    (4, 1, 1, 3, NULL, 'Data Structures'),
    (5, 1, 1, 3, NULL, 'Digital Logic Design'),
    (6, 1, 2, 1, NULL, 'Mathematics - I'),
    (7, 1, 2, 1, NULL, 'Basic Electrical Engineering'),
    (8, 2, 3, 9, NULL, 'Management Concepts'),
    (9, 2, 3, 9, NULL, 'Financial Accounting'),
    (10, 2, 4, 9, NULL, 'Marketing Management');

INSERT INTO internalexams VALUES
    (1, 1, NULL, 'Mid Term - I'),
    (2, 1, NULL, 'Mid Term - II'),
    (3, 1, 1, 'Lab Internal'),
    (4, 2, NULL, 'Internal Assessment - I'),
    (5, 2, NULL, 'Internal Assessment - II');

INSERT INTO feetypes VALUES
    (1, 'Tuition Fee', 1, 2025, 1, true),
    (2, 'Admission Fee', 1, 2025, 1, true),
    (3, 'Examination Fee', 1, 2025, 1, true),
    (4, 'Library Fee', 1, 2025, 1, true),
    (5, 'Tuition Fee', 1, 2024, 2, true),
    (6, 'Examination Fee', 1, 2024, 2, true),
    (7, 'Tuition Fee', 2, 2025, 5, true),
    (8, 'Examination Fee', 2, 2025, 5, true);

INSERT INTO seattypes VALUES (1, 'Convener', 'CONV'), (2, 'Management', 'MGMT'), (3, 'NRI', 'NRI');

INSERT INTO departments VALUES
    (1, 'Administration'), (2, 'Computer Science'), (3, 'Electronics'), (4, 'Management Studies');

INSERT INTO designations VALUES
    (1, 'Principal', 'T'), (2, 'Professor', 'T'), (3, 'Assistant Professor', 'T'),
    (4, 'Office Superintendent', 'N'), (5, 'Clerk', 'N');

INSERT INTO levels VALUES (1, 'Administrator'), (2, 'Staff');

INSERT INTO employees VALUES
    (1, 'ADMIN', 'System Administrator', 'E5oJCN1Jk8mQdkqcv0XVDg==', 1, 4, 1, '1975-06-15', NULL, NULL, NULL, NULL),
    (2, 'EMP001', 'Ravi Kumar', 'ApmnjQ+RSbT8OzGnvFQHuQ==', 2, 3, 2, '1985-08-20', 'EMP001.jpg', NULL, NULL, NULL),
    (3, 'EMP002', 'Anita Sharma', 'ApmnjQ+RSbT8OzGnvFQHuQ==', 3, 2, 2, '1980-01-10', NULL, NULL, NULL, NULL);

INSERT INTO staffcourses VALUES (2, 1, 1, 1), (2, 1, 1, 3), (3, 1, 2, 1);

INSERT INTO students VALUES
    (1, '10A01', 'Arjun Reddy', 'M', '2007-03-12', 'p8/LFOvHn9m0T0w5+Ci3IA==', 'bWHxkKBRB4sujWwrIervuw==', 1, 1, 1, 1, '10A01.jpg'),
    (2, '10A02', 'Priya Sharma', 'F', '2007-11-02', 'EtCUKULv9+CA+r3UuIeYmA==', '2iNbGpSNPpPsY19TshEckQ==', 1, 1, 1, 1, NULL),
    (3, '10B01', 'Kiran Rao', 'M', '2007-07-25', 'EzJHbjH6P1w4mE/D2O7pqA==', 'ES9d6d8HMc5wZ0NV7bravw==', 1, 2, 1, 1, NULL);

INSERT INTO chairman VALUES ('chairman', 'TBd4cS9sXWa0hGNLt2Z72A==');

INSERT INTO modules VALUES (1, 'Admin'), (2, 'Academics');

INSERT INTO screens VALUES
    (1, 'Users', 'users.aspx', NULL, 1),
    (2, 'Masters', NULL, NULL, 1),
    (3, 'Departments', 'departments.aspx', 2, 1),
    (4, 'Designations', 'designations.aspx', 2, 1),
    (5, 'Attendance', 'attendance.aspx', NULL, 2),
    (6, 'Marks Entry', 'marksentry.aspx?type=I', NULL, 2);

INSERT INTO usermodules VALUES (2, 1), (2, 2), (3, 2);

INSERT INTO userscreens VALUES
    (2, 1, true, false, false, false, false, false, false),
    (2, 3, true, true, true, false, true, false, false),
    (2, 4, true, true, true, true, true, true, true),
    (2, 5, true, true, true, false, true, false, false),
    (2, 6, true, true, false, false, false, false, false),
    (3, 5, true, false, false, false, false, false, false);

INSERT INTO studentscreens VALUES
    (1, 'My Profile', 'Student/profile.aspx', 1),
    (2, 'Attendance', 'Student/attendance.aspx', 1),
    (3, 'Marks', 'Student/marks.aspx', 1),
    (17, 'Fix Attendance', 'Student/fixattendance.aspx', 0);

INSERT INTO tbl_news_feed VALUES
    (1, 'Semester examinations', 'The I Year I Semester examinations begin on 5 March.', '2026-02-20'),
    (2, 'Fee payment', 'Second year fees are due by the end of the month.', '2026-02-10'),
    (3, 'Annual sports meet', 'Entries for the annual sports meet are open at the office.', '2026-01-25');

INSERT INTO greetingviewed VALUES ('ADMIN', 2024);

INSERT INTO locations VALUES
    (1, 'North State', 'S', 0),
    (2, 'South State', 'S', 0),
    (3, 'Lakeside', 'D', 1),
    (4, 'Hillview', 'D', 1),
    (5, 'Riverbend', 'D', 2),
    (6, 'Lakeside Central', 'M', 3);

INSERT INTO receipts VALUES
    (1, 101, 'HCC/2025/101', '2025-07-15', 'Tuition fee of 10A01, I Year B.Tech', 45000.00,
     'Cheque', '123456', 'State Bank', 'Tuition Fee');

INSERT INTO reportcollections VALUES
    ('COL001', '2026-03-05', 'Forenoon', 'B.Tech', 'I Year I Semester', 'CSE', 'R22', '', 'HC01',
     'Mathematics - I', '(MA101)', 'Controller of Examinations', 0);

INSERT INTO reportstudents VALUES
    ('COL001', '25HC1A0501', 1, 'Regular', false),
    ('COL001', '25HC1A0502', 2, 'Regular', false),
    ('COL001', '25HC1A0401', 3, 'Late', true);

INSERT INTO signatorylblmaster VALUES
    ('Invigilator Signature', '1', NULL),
    ('Chief Superintendent', '2', NULL),
    ('Revaluation Officer', '1', 'R');

INSERT INTO reportheaderlabels VALUES ('1', 'B.Tech I Year I Semester Regular Examinations');

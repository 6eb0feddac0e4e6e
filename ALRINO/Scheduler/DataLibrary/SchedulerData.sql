-- The schedule database: tables, relationships and saved queries, run by the OLE DB replacement
-- (stubs/OleDb) when the scheduler creates SchedulerData.mdb. Columns follow each class's _load
-- order, with the columns only Update writes (Dirty) last. Text columns default to '' so that
-- GetString never meets NULL. Relationships cascade User_ > Project > Plan > Observation > Image_.
-- Statuses: Plan Pending 0, Deferred 1, Running 2, Completed 3, Failed 4, Disabled 5;
-- Observation Pending 0, Running 1, Completed 2, Failed 3, Vetoed 4, Disabled 5;
-- Image_ Pending 0, Running 1, Completed 2, Failed 3, Disabled 4.

CREATE TABLE Constants (Version SINGLE NOT NULL);
INSERT INTO Constants (Version) VALUES (1.8);

CREATE TABLE User_ (
	ID INTEGER PRIMARY KEY AUTOINCREMENT,
	Name CHAR(50) NOT NULL DEFAULT '',
	Organization CHAR(100) NOT NULL DEFAULT '',
	Email CHAR(100) NOT NULL DEFAULT '');

CREATE TABLE Project (
	ID INTEGER PRIMARY KEY AUTOINCREMENT,
	UserID INTEGER NOT NULL REFERENCES User_ (ID) ON UPDATE CASCADE ON DELETE CASCADE,
	Name CHAR(100) NOT NULL DEFAULT '',
	Description MEMO NOT NULL DEFAULT '',
	ContactName CHAR(100) NOT NULL DEFAULT '',
	ContactEmail CHAR(100) NOT NULL DEFAULT '',
	ContactOrganization CHAR(100) NOT NULL DEFAULT '',
	Observers MEMO NOT NULL DEFAULT '',
	ExternalID CHAR(100) NOT NULL DEFAULT '',
	Disabled BIT NOT NULL DEFAULT 0);

CREATE TABLE Plan (
	ID INTEGER PRIMARY KEY AUTOINCREMENT,
	ProjectID INTEGER NOT NULL REFERENCES Project (ID) ON UPDATE CASCADE ON DELETE CASCADE,
	Name CHAR(100) NOT NULL DEFAULT '',
	Description MEMO NOT NULL DEFAULT '',
	BasePriority SMALLINT NOT NULL DEFAULT 1,
	Priority FLOAT NOT NULL DEFAULT 1,
	TimeStamp_ DATETIME,
	TimeSpan INTEGER NOT NULL DEFAULT 0,
	EarliestTime DATETIME,
	LatestTime DATETIME,
	RunAtTime BIT NOT NULL DEFAULT 0,
	RetryCount SMALLINT NOT NULL DEFAULT 0,
	Status SMALLINT NOT NULL DEFAULT 0,
	StartTime DATETIME,
	CompletionTime DATETIME,
	FailureReason MEMO NOT NULL DEFAULT '',
	DeferralExpires DATETIME,
	Considered BIT NOT NULL DEFAULT 0,
	AllowExpires DATETIME,
	BestEfforts BIT NOT NULL DEFAULT 0,
	Dirty BIT NOT NULL DEFAULT 1);

CREATE TABLE Observation (
	ID INTEGER PRIMARY KEY AUTOINCREMENT,
	PlanID INTEGER NOT NULL REFERENCES Plan (ID) ON UPDATE CASCADE ON DELETE CASCADE,
	Name CHAR(100) NOT NULL DEFAULT '',
	Type CHAR(50) NOT NULL DEFAULT '',
	Description MEMO NOT NULL DEFAULT '',
	Sequence SMALLINT NOT NULL DEFAULT 0,
	ImmediatelyAfterPrevious BIT NOT NULL DEFAULT 0,
	TimeFromPrevious INTEGER NOT NULL DEFAULT 0,
	TimingTolerance INTEGER NOT NULL DEFAULT 0,
	EstimatedTime INTEGER NOT NULL DEFAULT 0,
	EarliestTime DATETIME,
	LatestTime DATETIME,
	Status SMALLINT NOT NULL DEFAULT 0,
	StartTime DATETIME,
	CompletionTime DATETIME,
	FailureReason MEMO NOT NULL DEFAULT '',
	RightAscension FLOAT NOT NULL DEFAULT 0,
	Declination FLOAT NOT NULL DEFAULT 0,
	PositionAngle FLOAT NOT NULL DEFAULT 0,
	OrbitalElements MEMO NOT NULL DEFAULT '',
	Planet CHAR(50) NOT NULL DEFAULT '',
	OrbitalTracking BIT NOT NULL DEFAULT 0,
	FlatField BIT NOT NULL DEFAULT 0,
	AutoFocus BIT NOT NULL DEFAULT 0,
	SetCount INTEGER NOT NULL DEFAULT 1,
	SetsCompleted INTEGER NOT NULL DEFAULT 0,
	AcquireNow BIT NOT NULL DEFAULT 0,
	Dirty BIT NOT NULL DEFAULT 1);

CREATE TABLE Image_ (
	ID INTEGER PRIMARY KEY AUTOINCREMENT,
	ObservationID INTEGER NOT NULL REFERENCES Observation (ID) ON UPDATE CASCADE ON DELETE CASCADE,
	Name CHAR(100) NOT NULL DEFAULT '',
	Description MEMO NOT NULL DEFAULT '',
	Sequence SMALLINT NOT NULL DEFAULT 0,
	Filter CHAR(50) NOT NULL DEFAULT '',
	ExposureInterval REAL NOT NULL DEFAULT 0,
	LimitingMagnitude REAL NOT NULL DEFAULT 0,
	Binning SMALLINT NOT NULL DEFAULT 1,
	RepeatCount SMALLINT NOT NULL DEFAULT 1,
	AutoStack BIT NOT NULL DEFAULT 0,
	Dither REAL NOT NULL DEFAULT 0,
	DarkFrame BIT NOT NULL DEFAULT 0,
	Status SMALLINT NOT NULL DEFAULT 0,
	StartTime DATETIME,
	CompletionTime DATETIME,
	FailureReason MEMO NOT NULL DEFAULT '',
	Directory MEMO NOT NULL DEFAULT '',
	Bias BIT NOT NULL DEFAULT 0,
	Dark BIT NOT NULL DEFAULT 0,
	Flat BIT NOT NULL DEFAULT 0,
	HotPix BIT NOT NULL DEFAULT 0,
	Dirty BIT NOT NULL DEFAULT 1);

-- Saved queries, run by name as stored procedures; ?N is the Nth parameter the caller adds.
CREATE TABLE SavedQueries (Name CHAR(64) PRIMARY KEY, SQL MEMO NOT NULL);
INSERT INTO SavedQueries (Name, SQL) VALUES
-- users
('SelectAllUsers', 'SELECT * FROM User_ ORDER BY ID;'),
('SelectUserIDs', 'SELECT ID FROM User_ ORDER BY ID;'),
('SelectUserByID', 'SELECT * FROM User_ WHERE ID = ?1;'),
('SelectUserByName', 'SELECT * FROM User_ WHERE Name = ?1;'),
-- projects
('SelectAllProjects', 'SELECT * FROM Project ORDER BY ID;'),
('SelectProjectByID', 'SELECT * FROM Project WHERE ID = ?1;'),
('SelectProjectsByUserID', 'SELECT * FROM Project WHERE UserID = ?1 ORDER BY ID;'),
('SetAllProjectsEnabled', 'UPDATE Project SET Disabled = 0;'),
-- plans
('SelectAllPlans', 'SELECT * FROM Plan ORDER BY ID;'),
('SelectPlanByID', 'SELECT * FROM Plan WHERE ID = ?1;'),
('SelectPlansByProjectID', 'SELECT * FROM Plan WHERE ProjectID = ?1 ORDER BY ID;'),
('SelectPlansByUserID', 'SELECT Plan.* FROM Plan INNER JOIN Project ON Plan.ProjectID = Project.ID WHERE Project.UserID = ?1 ORDER BY Plan.ID;'),
('SelectPlansByStatus', 'SELECT * FROM Plan WHERE Status = ?1 ORDER BY ID;'),
('SelectPlansExceptStatus', 'SELECT * FROM Plan WHERE Status <> ?1 ORDER BY ID;'),
('SelectPendingPlansWithNoTimeSpan', 'SELECT * FROM Plan WHERE Status = 0 AND EarliestTime IS NULL AND LatestTime IS NULL ORDER BY ID;'),
('SelectPendingPlansWithRunAtTime', 'SELECT * FROM Plan WHERE Status = 0 AND RunAtTime = 1 AND EarliestTime IS NOT NULL ORDER BY EarliestTime;'),
('SelectDirtyPlanIDs', 'SELECT ID FROM Plan WHERE Dirty = 1 ORDER BY ID;'),
('CountRunningPlans', 'SELECT Count(*) FROM Plan WHERE Status = 2;'),
('SetPlanDisabledByID', 'UPDATE Plan SET Status = 5, Dirty = 1 WHERE ID = ?1;'),
('SetPlanPendingByID', 'UPDATE Plan SET Status = 0, StartTime = NULL, CompletionTime = NULL, FailureReason = '''', DeferralExpires = NULL, Dirty = 1 WHERE ID = ?1;
 UPDATE Observation SET Status = 0, SetsCompleted = 0, StartTime = NULL, CompletionTime = NULL, FailureReason = '''', AcquireNow = 0, Dirty = 1 WHERE PlanID = ?1;
 UPDATE Image_ SET Status = 0, StartTime = NULL, CompletionTime = NULL, FailureReason = '''', Dirty = 1 WHERE ObservationID IN (SELECT ID FROM Observation WHERE PlanID = ?1);'),
('SetAllPlansPending', 'UPDATE Plan SET Status = 0, StartTime = NULL, CompletionTime = NULL, FailureReason = '''', DeferralExpires = NULL, Dirty = 1;
 UPDATE Observation SET Status = 0, SetsCompleted = 0, StartTime = NULL, CompletionTime = NULL, FailureReason = '''', AcquireNow = 0, Dirty = 1;
 UPDATE Image_ SET Status = 0, StartTime = NULL, CompletionTime = NULL, FailureReason = '''', Dirty = 1;'),
('SetUncompletedPlansPending', 'UPDATE Plan SET Status = 0, Dirty = 1 WHERE Status IN (1, 2, 4);'),
('SetDeferredPlansPending', 'UPDATE Plan SET Status = 0, DeferralExpires = NULL, Dirty = 1 WHERE Status = 1 AND (DeferralExpires IS NULL OR DeferralExpires <= ?1);'),
('DeleteCompletedPlans', 'DELETE FROM Plan WHERE Status = 3;'),
('SelectPlanBasePriorityStatsByUserID', 'SELECT Avg(Plan.BasePriority), Min(Plan.BasePriority) FROM Plan INNER JOIN Project ON Plan.ProjectID = Project.ID WHERE Project.UserID = ?1 AND Plan.Status IN (0, 1);'),
-- each user''s pending and deferred plans: the minimum base priority becomes 1 and the mean 2
('UpdatePlanPrioritiesForUser', 'UPDATE Plan SET Priority = 1.0 + (BasePriority - ?2) / (?3 - ?2) WHERE Status IN (0, 1) AND ProjectID IN (SELECT ID FROM Project WHERE UserID = ?1);'),
-- observations
('SelectObservationByID', 'SELECT * FROM Observation WHERE ID = ?1;'),
('SelectObservationsForPlan', 'SELECT * FROM Observation WHERE PlanID = ?1 ORDER BY Sequence;'),
('SelectRemainingObservationsForPlan', 'SELECT * FROM Observation WHERE PlanID = ?1 AND Status IN (0, 1) ORDER BY Sequence;'),
('SelectFirstObservation', 'SELECT * FROM Observation WHERE PlanID = ?1 ORDER BY Sequence LIMIT 1;'),
('SelectFirstObservationSetCount', 'SELECT SetCount FROM Observation WHERE PlanID = ?1 ORDER BY Sequence LIMIT 1;'),
('SelectNextObservation', 'SELECT * FROM Observation WHERE PlanID = ?1 AND Status IN (0, 1) ORDER BY Sequence LIMIT 1;'),
('CountObservationsForPlan', 'SELECT Count(*) FROM Observation WHERE PlanID = ?1;'),
('SelectObservationToAcquire', 'SELECT * FROM Observation WHERE AcquireNow = 1 AND Status = 0 ORDER BY ID LIMIT 1;'),
('SelectDirtyObservationIDs', 'SELECT ID FROM Observation WHERE Dirty = 1 ORDER BY ID;'),
('SelectNominalTimesForRunningObservations', 'SELECT Observation.Name, Plan.Name, Observation.StartTime, datetime(Observation.StartTime, ''+'' || Observation.EstimatedTime || '' seconds'') FROM Observation INNER JOIN Plan ON Observation.PlanID = Plan.ID WHERE Observation.Status = 1 AND Observation.StartTime IS NOT NULL ORDER BY Observation.StartTime;'),
-- image sets
('SelectImageByID', 'SELECT * FROM Image_ WHERE ID = ?1;'),
('SelectImagesByObservationID', 'SELECT * FROM Image_ WHERE ObservationID = ?1 ORDER BY Sequence;'),
('SelectRunningImageByObservationID', 'SELECT * FROM Image_ WHERE ObservationID = ?1 AND Status = 1 ORDER BY Sequence LIMIT 1;'),
-- the exposure time of one set of the observation
('SelectTotalImageTimeByObservationID', 'SELECT IFNULL(Sum(ExposureInterval * RepeatCount), 0) FROM Image_ WHERE ObservationID = ?1;'),
('SelectDirtyImageIDs', 'SELECT ID FROM Image_ WHERE Dirty = 1 ORDER BY ID;'),
('SetImageDirectoriesForProject', 'UPDATE Image_ SET Directory = ?2, Dirty = 1 WHERE ObservationID IN (SELECT Observation.ID FROM Observation INNER JOIN Plan ON Observation.PlanID = Plan.ID WHERE Plan.ProjectID = ?1);'),
('SetImageDirectoriesForPlan', 'UPDATE Image_ SET Directory = ?2, Dirty = 1 WHERE ObservationID IN (SELECT ID FROM Observation WHERE PlanID = ?1);'),
('SetImageDirectoriesForObservation', 'UPDATE Image_ SET Directory = ?2, Dirty = 1 WHERE ObservationID = ?1;');

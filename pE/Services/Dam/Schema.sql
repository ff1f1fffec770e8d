-- Schema of the app's SQLite database, run once when the database file is new.
-- UnixTS is each row's logical id (made by the app); X_UnixTS columns refer to X.UnixTS.
-- LastUpdateUnixTS and RecordDateTimeUnix are Unix seconds.

CREATE TABLE IF NOT EXISTS Category (
    ID INTEGER PRIMARY KEY,
    UnixTS TEXT NOT NULL UNIQUE,
    DisplayName TEXT,
    Details TEXT,
    imgJpeg TEXT,
    imgJpegThumbnail TEXT,
    RecordStatus TEXT,
    LastUpdateUnixTS INTEGER
);

CREATE TABLE IF NOT EXISTS Location (
    ID INTEGER PRIMARY KEY,
    UnixTS TEXT NOT NULL UNIQUE,
    DisplayName TEXT,
    Details TEXT,
    imgJpeg TEXT,
    imgJpegThumbnail TEXT,
    RecordStatus TEXT,
    LastUpdateUnixTS INTEGER
);

CREATE TABLE IF NOT EXISTS Article (
    ID INTEGER PRIMARY KEY,
    UnixTS TEXT NOT NULL UNIQUE,
    DisplayName TEXT,
    Details TEXT,
    imgJpeg TEXT,
    imgJpegThumbnail TEXT,
    Price_std REAL,
    RecordStatus_std TEXT,
    LastUpdateUnixTS INTEGER
);

CREATE TABLE IF NOT EXISTS ArticleCategory (
    ID INTEGER PRIMARY KEY,
    UnixTS TEXT NOT NULL UNIQUE,
    Article_UnixTS TEXT,
    Category_UnixTS TEXT,
    LastUpdateUnixTS INTEGER
);

CREATE TABLE IF NOT EXISTS ArticleLocation (
    ID INTEGER PRIMARY KEY,
    UnixTS TEXT NOT NULL UNIQUE,
    Article_UnixTS TEXT,
    Location_UnixTS TEXT,
    Price REAL,
    ArticleStatus TEXT,
    LastUpdateUnixTS INTEGER
);

-- OrderNo and RecordDateTimeUnix (creation time) are set by the database on insert.
CREATE TABLE IF NOT EXISTS Orders (
    ID INTEGER PRIMARY KEY,
    UnixTS TEXT NOT NULL UNIQUE,
    OrderNo INTEGER NOT NULL,
    DisplayName TEXT,
    Takeaway INTEGER NOT NULL DEFAULT 0,
    DeliveryAddress TEXT,
    OrderStatus TEXT,
    AuthUsers_UnixTS TEXT,
    Location_UnixTS TEXT,
    RecordDateTimeUnix INTEGER NOT NULL DEFAULT (CAST(strftime('%s', 'now') AS INTEGER)),
    LastUpdateUnixTS INTEGER
);

-- One row per unit; Quantity and PriceTotal are the whole order's, repeated on each row.
CREATE TABLE IF NOT EXISTS Cart (
    ID INTEGER PRIMARY KEY,
    UnixTS TEXT NOT NULL UNIQUE,
    ArticleLocation_UnixTS TEXT,
    Orders_UnixTS TEXT,
    Quantity INTEGER,
    CartStatus TEXT,
    PriceTotal REAL,
    RecordDateTimeUnix INTEGER,
    LastUpdateUnixTS INTEGER
);

CREATE TABLE IF NOT EXISTS AuthUsersExtend (
    ID INTEGER PRIMARY KEY,
    UnixTS TEXT NOT NULL UNIQUE,
    AuthUsers_UnixTS TEXT,
    DisplayName TEXT,
    UserRole TEXT,
    imgJpegThumbnail TEXT,
    LastUpdateUnixTS INTEGER
);

-- The tables of AccountEntities (Models/AccountEntities.cs), applied with sqlite3 to a new App_Data/pharmacy.db.
CREATE TABLE Users (Id INTEGER PRIMARY KEY, name TEXT NOT NULL, password TEXT NOT NULL, email TEXT, num TEXT, address TEXT, type TEXT NOT NULL);
CREATE TABLE Categories (category1 TEXT PRIMARY KEY, stock INTEGER NOT NULL);
CREATE TABLE Medicines (Id INTEGER PRIMARY KEY, name TEXT, category TEXT, price INTEGER NOT NULL, potency TEXT, company TEXT, description TEXT, image TEXT);
CREATE TABLE Orders (Id INTEGER PRIMARY KEY, quantity INTEGER NOT NULL, price INTEGER NOT NULL, medid INTEGER NOT NULL, cid INTEGER NOT NULL, count INTEGER NOT NULL, orddate TEXT, status TEXT);
CREATE TABLE Suggestions (Id INTEGER PRIMARY KEY, cid INTEGER NOT NULL, sugg TEXT);

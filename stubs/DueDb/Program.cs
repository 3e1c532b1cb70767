// Stands in for the Due SQL Server database: `dotnet run --project stubs/DueDb -- <path.db>` creates
// the SQLite stand-in with the sample data of the README run.
var dbPath = Path.GetFullPath(args.Length > 0 ? args[0] : "due.db");
DueDbSetup.Create(dbPath, sampleData: true);
Console.WriteLine($"Due stand-in database created: {dbPath}");

// Stands in for the Due SQL Server database: creates it on SQLite (tables from the connector's EF
// model, then schema.sql for what the model does not hold, then sample.sql for the README data).
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using VelroVel.WooCommerce.Connector;

public static class DueDbSetup
{
    /// <summary>
    /// Creates the SQLite database at dbPath (deleting any old file) and points DueDbContext at it
    /// for the rest of the process through the environment variables ConnectionStrings__Due and
    /// DueProvider. The token {images} in sample.sql becomes the images folder beside this assembly.
    /// </summary>
    public static void Create(string dbPath, bool sampleData)
    {
        dbPath = Path.GetFullPath(dbPath);
        SqliteConnection.ClearAllPools();
        if (File.Exists(dbPath))
            File.Delete(dbPath);

        Environment.SetEnvironmentVariable("ConnectionStrings__Due", $"Data Source={dbPath}");
        Environment.SetEnvironmentVariable("DueProvider", "Sqlite");

        using var context = new DueDbContext();
        context.Database.EnsureCreated();

        var baseDir = AppContext.BaseDirectory;
        Execute(context, File.ReadAllText(Path.Combine(baseDir, "schema.sql")));
        if (sampleData)
        {
            var images = Path.Combine(baseDir, "images").Replace("'", "''");
            Execute(context, File.ReadAllText(Path.Combine(baseDir, "sample.sql")).Replace("{images}", images));
        }
    }

    // The script runs on the context's own connection as one command (SQLite takes several
    // statements at once); ExecuteSqlRaw is not used because it reads braces as placeholders.
    private static void Execute(DueDbContext context, string sql)
    {
        var connection = context.Database.GetDbConnection();
        if (connection.State != System.Data.ConnectionState.Open)
            connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        command.ExecuteNonQuery();
    }
}

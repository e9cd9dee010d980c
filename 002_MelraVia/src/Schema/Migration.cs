using SQLite;

namespace MelraVia.Schema
{
    /// <summary>
    /// The name of a migration marked Once that has run.
    /// </summary>
    public class Migration
    {
        [PrimaryKey]
        public string Name { get; set; }
    }

    /// <summary>
    /// Creates whatever of Schema.sql is missing; it runs on every open.
    /// </summary>
    internal class CreateSchema : TSQLResMigration
    {
        public CreateSchema() : base("MelraVia.Schema.sql")
        {
        }
    }
}

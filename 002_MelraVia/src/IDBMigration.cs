/*
 * Defines database migrations and the means to find and order them. Each migration has a name, a
 * Once flag and an Up step that runs against the connection and config. Upgrader reflects over an
 * assembly and creates an instance of each concrete, non-generic-definition type implementing
 * IDBMigration through its parameterless constructor. MigrationComparer orders migrations so that
 * a type a migration depends on, directly or transitively, comes first. A migration runs inline
 * SQL, SQL from an embedded resource, or creates a table from a mapped type, and SQL text goes
 * through ExecuteEx.
 */
using FrameWork;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ChessFrameWork;

namespace MelraVia
{
    /// <summary>
    /// Lists the migration types that must run before the decorated one. It is read with inherit
    /// set to true, so a subclass picks up its base's dependencies.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal class DependsOnAttribute : Attribute
    {
        public Type[] On { get; set; }
    }

    internal class IdModel
    {
        public int Id { get; set; }
    }

    internal class GameIdModel
    {
        public int GameId { get; set; }
    }

    internal class KeyWordModel
    {
        public string Key { get; set; }
        public int Cnt { get; set; }
    }


    internal class MigrationComparer : IComparer<IDBMigration>
    {
        /// <summary>
        /// True when tp1 is tp2 or reaches tp2 by following DependsOn lists recursively. The
        /// dependency graph must have no cycle, because the search keeps no visited set.
        /// </summary>
        public static bool DependsOn(Type tp1, Type tp2)
        {
            if (tp1 == tp2)
            {
                return true;
            }
            var depndOn = tp1.GetCustomAttribute<DependsOnAttribute>(true);
            if(depndOn == null)
            {
                return false;
            }

            foreach(Type tpDep in depndOn.On)
            {
                if(DependsOn(tpDep, tp2))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The dependent type sorts after its dependency. Unrelated types compare equal, so a sort
        /// gives them no guaranteed relative order.
        /// </summary>
        public int Compare(IDBMigration x, IDBMigration y)
        {
            Type tp1 = x.GetType();
            Type tp2 = y.GetType();

            if (tp1 == tp2)
                return 0;

            if(DependsOn(tp1, tp2))
            {
                return 1;
            }
            if(DependsOn(tp2,tp1))
            {
                return -1;
            }
            return 0;
        }
    }

    internal interface IDBMigration
    {
        bool Once { get; }

        string Name { get; }
        void Up(SQLiteConnectionWithLock _cnn, CB1Config _cfg);
    }

    internal abstract class TSQLMigration : IDBMigration
    {
        private string m_cmd;
        public abstract bool Once
        {
            get;
        }
    
        protected TSQLMigration(string _cmd)
        {
            m_cmd = _cmd;
        }

        public string Name
        {
            get { return this.GetType().Name; }
        }

        public virtual void Up(SQLiteConnectionWithLock _cnn, CB1Config _cfg)
        {
            _cnn.ExecuteEx(m_cmd);
        }
    }

    internal abstract class TSQLResMigration: IDBMigration
    {
        private readonly string m_cmd;

        protected TSQLResMigration(string _cmd)
        {
            m_cmd = _cmd;
        }
        public virtual bool Once
        {
            get { return false; }
        }

        public string Name
        {
            get { return this.GetType().Name ; }
        }

        public virtual void Up(SQLiteConnectionWithLock _cnn,CB1Config _cfg)
        {
            // m_cmd is the name of a manifest resource in this assembly. The whole script is read
            // and then split into statements by ExecuteEx.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(m_cmd))
            using (StreamReader reader = new StreamReader(stream))
            {
                _cnn.ExecuteEx(reader.ReadToEnd());
            }
        }
    }

    /// <summary>
    /// Runs sqlite-net's CreateTable for TType, which creates the table if absent and adds missing
    /// columns. Every instance reports the same Name.
    /// </summary>
    internal class TCreateAuto<TType> : IDBMigration
    {
        public bool Once
        {
            get
            {
                return false;
            }
        }

        public string Name
        {
            get
            {
                return "AutoTType";
            }
        }
        public virtual void Up(SQLiteConnectionWithLock _cnn, CB1Config _cfg)
        {
            _cnn.CreateTable<TType>();
        }
    }

    internal static class Upgrader
    {
        public static IEnumerable<IDBMigration> GetMigrations(Assembly _assembly)
        {
            foreach (Type tp in _assembly.GetTypes())
            {
                if (tp.IsAbstract || tp.IsGenericTypeDefinition)
                    continue;
                if (!typeof(IDBMigration).IsAssignableFrom(tp))
                    continue;
                // Types are created lazily as the sequence is enumerated. A type without a public
                // parameterless constructor makes GetConstructor return null, and the Invoke call
                // then throws.
                yield return (IDBMigration)tp.GetConstructor(new Type[0]).Invoke(null);
            }
        }
    }
}

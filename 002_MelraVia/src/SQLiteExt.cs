/*
 * Extends sqlite-net with a multi-statement execute and a query type that projects rows through a
 * selector. ExecuteEx splits a script on semicolons and runs each non-blank piece. TableQueryExt
 * copies a TableQuery's non-public state through reflection and compiles its own selector into the
 * SELECT list with the base's CompileExpr. The base's GenerateCommand builds the rest of the
 * command. SelectEx clones a query to the target row type and sets the selector, so enumerating
 * the result reads rows of that type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using SQLite;
using FrameWork;

namespace MelraVia
{
    public static class SQLiteConnectionExt
    {
        /// <summary>
        /// Every ; ends a statement, so scripts must not contain ; inside literals or trigger
        /// bodies.
        /// </summary>
        public static void ExecuteEx(this SQLiteConnection _cnn, string _strMult)
        {
            String[] scriptStatements = _strMult.Split(new char[] { ';' },
                           StringSplitOptions.RemoveEmptyEntries);

            try
            {
                foreach (String statement in scriptStatements)
                {
                    if (String.IsNullOrEmpty(statement.Trim())) continue;
                    // Adds back the terminator removed by Split. An error stops the script, and
                    // statements already run stay executed.
                    _cnn.Execute(statement + ";");
                }
            }
            catch
            {
                throw;
            }
        }
    }

    public class TableQueryExt<T> : TableQuery<T>, IEnumerable, IEnumerable<T>
    {
        /// <summary>
        /// Handles to TableQuery's private members, looked up by name. A handle that is not found
        /// stays null, and any accessor or copy that uses it throws.
        /// </summary>
        private FieldInfo m_where = null;
        private FieldInfo m_orderBys = null;
        private FieldInfo m_limit = null;
        private FieldInfo m_offset = null;
        private FieldInfo m_joinInner = null;
        private FieldInfo m_joinInnerKeySelector = null;
        private FieldInfo m_joinOuter = null;
        private FieldInfo m_joinOuterKeySelector = null;
        private FieldInfo m_joinSelector = null;
        private FieldInfo m_selector = null;
        private FieldInfo m_deferred = null;

        private PropertyInfo m_Table = null;
        private MethodInfo m_CompileExpr = null;
        private MethodInfo m_GenerateCommand = null;

        /// <summary>
        /// _deferred, _selector and _where read and write the base's private fields through the
        /// handles above.
        /// </summary>
        internal bool _deferred
        {
            get
            {
                return (bool)m_deferred.GetValue(this);
            }
            set
            {
                m_deferred.SetValue(this,value);
            }
        }

        internal Expression _selector
        {
            get
            {
                return (Expression)m_selector.GetValue(this);
            }
            set
            {
                m_selector.SetValue(this,value);
            }
        }

        internal Expression _where
        {
            get
            {
                return (Expression)m_where.GetValue(this);
            }
            set
            {
                m_where.SetValue(this,value);
            }
        }

        public TableQueryExt(SQLiteConnection conn)
            : base(conn)
        {
            InitReflection();
        }

        private void InitReflection()
        {
            // The lookup is done on TableQuery<T> because the private members are declared there.
            // Table is public.
            Type tp = typeof(TableQuery<T>);
            BindingFlags flg = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            m_where = tp.GetField("_where", flg);
            m_orderBys = tp.GetField("_orderBys", flg);
            m_limit = tp.GetField("_limit", flg);
            m_offset = tp.GetField("_offset", flg);
            m_joinInner = tp.GetField("_joinInner", flg);
            m_joinInnerKeySelector = tp.GetField("_joinInnerKeySelector", flg);
            m_joinOuter = tp.GetField("_joinOuter", flg);
            m_joinOuterKeySelector = tp.GetField("_joinOuterKeySelector", flg);
            m_joinSelector = tp.GetField("_joinSelector", flg);
            m_selector = tp.GetField("_selector", flg);
            m_deferred = tp.GetField("_deferred", flg);

            m_CompileExpr = tp.GetMethod("CompileExpr", flg);
            m_GenerateCommand = tp.GetMethod("GenerateCommand", flg);
            
            flg = BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy;
            m_Table = tp.GetProperty("Table", flg);
        }

        /// <summary>
        /// Copies filter, ordering, paging, join, selector and deferred state, plus the Table
        /// mapping, so this query reproduces the source.
        /// </summary>
        public TableQueryExt(TableQuery<T> _src)
            : this(_src.Connection)
        {
            _Copy(m_where, this, _src);
            _Copy(m_orderBys, this, _src);
            _Copy(m_limit, this, _src);
            _Copy(m_offset, this, _src);
            _Copy(m_joinInner, this, _src);
            _Copy(m_joinInnerKeySelector, this, _src);
            _Copy(m_joinOuter, this, _src);
            _Copy(m_joinOuterKeySelector, this, _src);
            _Copy(m_joinSelector, this, _src);
            _Copy(m_selector, this, _src);
            _Copy(m_deferred, this, _src);
            _Copy(m_Table, this, _src);
        }

        private static void _Copy(FieldInfo _fldInfo, TableQueryExt<T> _dst, TableQuery<T> _src)
        {
            _fldInfo.SetValue(_dst, _fldInfo.GetValue(_src));
        }

        private static void _Copy(PropertyInfo _propInfo, TableQueryExt<T> _dst, TableQuery<T> _src)
        {
            _propInfo.SetValue(_dst, _propInfo.GetValue(_src));
        }
        
        /// <summary>
        /// Used to iterate over the resulting rows without
        /// allocating a list.
        /// </summary>
        public new IEnumerator<T> GetEnumerator()
        {
            var args = new List<object>();
            
            string selectStr;
            // Without a selector, every column is read into T by name. With one, the compiled
            // expression becomes the select list.
            if(_selector !=null)
                selectStr = CompileExpr(this._selector, args).First;
            else
                selectStr = "*";
            
            var cmd = GenerateCommand(selectStr);
            // GenerateCommand binds only the filter's values; the projection's placeholders come
            // first in the text, so its values go before the filter's.
            if (args.Count > 0)
            {
                if (_where != null)
                    CompileExpr(_where, args);
                // The command is rebuilt only when the projection has parameters. Otherwise the
                // base command, with its own filter values bound, is used as is.
                cmd = Connection.CreateCommand(cmd.CommandText, args.ToArray());
            }
            // A non-deferred query reads all rows before enumeration starts, while a deferred one
            // streams them.
            if (!_deferred)
                return cmd.ExecuteQuery<T>().GetEnumerator();

            return cmd.ExecuteDeferredQuery<T>().GetEnumerator();
        }

        private SQLiteCommand GenerateCommand(string _select)
        {
            return m_GenerateCommand.Invoke(this, new[] { (object)_select }) as SQLiteCommand;
        }

        /// <summary>
        /// The base's CompileExpr returns a non-public type, so its CommandText and Value are read
        /// by reflection into a Pair.
        /// </summary>
        private FrameWork.Pair<string,object> CompileExpr(Expression _expr, List<object> _args)
        {
            object oRes = m_CompileExpr.Invoke(this, new object[] { _expr, _args });
            Type tp = oRes.GetType();
            string str = (string)tp.GetProperty("CommandText").GetValue(oRes);
            object val = tp.GetProperty("Value").GetValue(oRes);

            return new Pair<string, object>(str, val);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class SqliteF
    {
        public static bool Like(string s1, string s2)
        {
            return false;
        }

        /// <summary>
        /// Clones the source with row type ToType and stores the lambda's body, so the select list
        /// comes from the lambda while the filters and ordering come from the source.
        /// </summary>
        public static TableQueryExt<ToType> SelectEx<T, TResult, ToType>(this TableQuery<T> _qSrc, Expression<Func<T, TResult>> _selector)
        {
            return new TableQueryExt<ToType>(_qSrc.Clone<ToType>()) { _selector = _selector.Body };
        }
    }
}

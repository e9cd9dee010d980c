/*
 * Round-trips an IIndexSubset through a DataBuffer by writing a null flag, the subset's
 * assembly-qualified type name, and then the subset's own payload if it serializes itself. Reading
 * reverses this: it resolves the type by name, builds an instance through a parameterless or
 * database-taking constructor, and lets it read its payload. Build with a database to read, or
 * with a subset to write; IndexSubset exposes the result.
 */
using System;
using System.Reflection;
using FrameWork;

namespace ChessFrameWork
{
    /// <summary>
    ///     Class to perform serialization and deserialization of IIndexSubset objects
    /// </summary>
    public class SubsetSerializer : IDataBufferSerializable
    {
        /// <summary>
        /// Holds the subset to write, or the one built by ReadFromDataBuffer; a serialized null
        /// subset leaves it null.
        /// </summary>
        private IIndexSubset m_subset;
        private readonly IChessDatabase m_db;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="_db">Database to create new subset in deserialization</param>
        public SubsetSerializer(IChessDatabase _db)
        {
            m_db = _db;
        }
    
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="_subset">Subset to serialize</param>
        public SubsetSerializer(IIndexSubset _subset)
        {
            m_subset = _subset;
        }

        #region Implementation of IDataBufferSerializable
        public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
        {
            // A true flag marks a null subset and nothing more follows in the buffer, mirroring
            // the flag WriteToDataBuffer puts first.
            if (_pDataBuf.ReadBool())
            {
                m_subset = null;
                return true;
            }

            // Type.GetType returns null for a name it cannot resolve, so an unknown or non-subset
            // type fails the read instead of throwing.
            var typeSubset = Type.GetType(_pDataBuf.ReadString(System.Text.Encoding.UTF8));
            if (typeSubset == null || !typeof (IIndexSubset).IsAssignableFrom(typeSubset))
            {
                return false;
            }
            // A parameterless constructor wins; otherwise a constructor taking IChessDatabase,
            // then one taking the database's exact runtime type, tried only when a database was
            // given.
            var ctorDefault = typeSubset.GetConstructor(new Type[] {});
            if (ctorDefault != null)
            {
                m_subset = (IIndexSubset) ctorDefault.Invoke(null);
            }
            else if (m_db != null)
            {
                var ctorDb = typeSubset.GetConstructor(new[] {typeof (IChessDatabase)});
                if (ctorDb != null)
                {
                    m_subset = (IIndexSubset) ctorDb.Invoke(new object[] {m_db});
                }
                else
                {
                    var ctorDbType = typeSubset.GetConstructor(new[] { m_db.GetType() });
                    if (ctorDbType != null)
                    {
                        m_subset = (IIndexSubset) ctorDbType.Invoke(new object[] {m_db});
                    }
                }
            }
            if (m_subset == null)
            {
                return false;
            }
            // The payload follows the type name only for self-serializing subsets; the writer
            // checks the same interface, keeping both sides in step.
            if (m_subset is IDataBufferSerializable)
            {
                var res = ((IDataBufferSerializable) m_subset).ReadFromDataBuffer(_pDataBuf);
                if (!res)
                    return false;
            }
            return true;
        }

        public void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            var isNull = m_subset == null;
            _pDataBuf.WriteBool(isNull);
            if (!isNull)
            {
                // The assembly-qualified name lets Type.GetType find the type again when reading.
                _pDataBuf.WriteString(m_subset.GetType().AssemblyQualifiedName, System.Text.Encoding.UTF8);
                if (m_subset is IDataBufferSerializable)
                {
                    ((IDataBufferSerializable) m_subset).WriteToDataBuffer(_pDataBuf);
                }
            }
        }
      
        #endregion //Implementation of IDataBufferSerializable

        public IIndexSubset IndexSubset => m_subset;
    }
}

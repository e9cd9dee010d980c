/*
 * Stores saved logins and profile details in a single SQLite table through SQLiteOpenHelper. Every
 * lookup and update matches user ids case-insensitively through LOWER. The logon column marks the
 * current account: SetToLogon clears it on every row, then sets it on one. Index-based reads order
 * rows with the logged-on account first, then by newest id, and pick one row with OFFSET. Raising
 * the schema version drops the table, so stored accounts are lost on upgrade.
 */
using System;

using Android.Content;
using Android.Database;
using Android.Database.Sqlite;

using ChessFrameWork;
using ChessUI;
using VellaZa.MonoDroid.Utils;

namespace PlayChess
{
    public class CBAccountsManager : SQLiteOpenHelper
    {
        const string    ACC_DB_NAME     = "ACCOUNTS";
        /// <summary>
        /// Any increase makes OnUpgrade drop and recreate tblAccounts, discarding all rows.
        /// </summary>
        const int       ACC_DB_VERSION  = 3;

        const string    SQL_DROP =
        @"
        DROP TABLE 
        IF EXISTS
        tblAccounts
        ";

        /// <summary>
        /// Ids only grow, so a higher id means a later insert. rank, pic, nat and logon stay NULL
        /// until one of the Set methods writes them.
        /// </summary>
        const string    SQL_CREATE_TABLES =
        @"
        CREATE TABLE
        IF NOT EXISTS
        tblAccounts
        (
            id INTEGER PRIMARY KEY ASC AUTOINCREMENT,
            uid TEXT,
            pwd TEXT,
            rank INTEGER,
            pic BLOB,
            nat TEXT,
            logon INTEGER            
        );
        ";

        /// <summary>
        /// A newly inserted row has logon NULL, and NULL &lt;&gt; 0 is not true in SQL, so only
        /// rows flagged by SetToLogon match here.
        /// </summary>
        const string    SQL_GET_LOGGED_ON_AUTH_DATA =
        @"
        SELECT uid, pwd
        FROM tblAccounts
        WHERE logon <> 0;
        ";

        /// <summary>
        /// Fallback when no row is flagged: the most recently inserted account.
        /// </summary>
        const string    SQL_GET_PROBABLE_AUTH_DATA =
        @"
        SELECT uid, pwd
        FROM tblAccounts
        ORDER BY id DESC
        LIMIT 1;
        ";

        const string    SQL_INS_AUTH_DATA =
        @"
        INSERT INTO tblAccounts(uid, pwd)
        VALUES(?, ?);
        ";

        const string    SQL_REM_AUTH_DATA =
        @"
        DELETE FROM tblAccounts WHERE LOWER(uid)=LOWER(?);
        ";


        const string    SQL_UPD_PWD =
        @"
        UPDATE tblAccounts SET pwd = ? WHERE LOWER(uid)=LOWER(?);
        ";

        const string    SQL_COUNT =
        @"
        SELECT COUNT(*)
        FROM tblAccounts;
        ";

        const string    SQL_EXISTS =
        @"
        SELECT id FROM tblAccounts WHERE LOWER(uid)=LOWER(?);
        ";

        /// <summary>
        /// logon DESC puts 1 before 0, and SQLite sorts NULL last in descending order. For example,
        /// rows (id 1, logon 0), (id 2, NULL) and (id 3, logon 1) come out as 3, 1, 2, so offset 0
        /// is id 3.
        /// </summary>
        const string    SQL_GET_AUTHENTICATION_DATA =
        @"
        SELECT uid, pwd
        FROM tblAccounts
        ORDER BY logon DESC, id DESC
        LIMIT 1 OFFSET ?;
        ";

        const string    SQL_GET_ACCOUNT_AT =
        @"
        SELECT id, uid, pic, rank, nat
        FROM tblAccounts
        ORDER BY logon DESC, id DESC
        LIMIT 1 OFFSET ?;
        ";

        const string    SQL_RESET_LOGON =
        @"
            UPDATE tblAccounts
            SET logon = 0;
        ";

        /// <summary>
        /// Used after SQL_RESET_LOGON, which leaves only matching rows flagged.
        /// </summary>
        const string    SQL_SET_LOGON =
        @"
            UPDATE tblAccounts
            SET logon = 1
            WHERE LOWER(uid)=LOWER(?);
        ";

        const string    SQL_SET_RANK =
        @"
            UPDATE tblAccounts
            SET rank = ?
            WHERE LOWER(uid)=LOWER(?);
        ";

        const string    SQL_SET_PIC =
        @"
            UPDATE tblAccounts
            SET pic = ?
            WHERE LOWER(uid)=LOWER(?);
        ";

        const string    SQL_SET_NAT =
        @"
            UPDATE tblAccounts
            SET nat = ?
            WHERE LOWER(uid)=LOWER(?);
        ";

        const string    SQL_SET_PWD =
        @"
            UPDATE tblAccounts
            SET pwd = ?
            WHERE LOWER(uid)=LOWER(?);
        ";

        /// <summary>
        /// Both parameters get the same value in SetUID, so this only rewrites the letter case of
        /// the stored id. For example, "Bob" becomes "BOB".
        /// </summary>
        const string    SQL_SET_UID =
        @"
            UPDATE tblAccounts
            SET uid = ?
            WHERE LOWER(uid)=LOWER(?);
        ";


        /// <summary>
        /// A null cursor factory means the helper uses the default cursors.
        /// </summary>
        public CBAccountsManager(Context _ctx)
        :
        base(_ctx, ACC_DB_NAME, null, ACC_DB_VERSION)
        {
        }


        public override void OnCreate(SQLiteDatabase _db)
        {
            _db.ExecSQL(SQL_CREATE_TABLES);
        }

        public override void OnUpgrade(SQLiteDatabase _db, int oldVersion, int newVersion)
        {
            // Drops the table first; OnCreate then rebuilds it empty.
            DoRecreateDb(_db);
            OnCreate(_db);
        }

        void DoRecreateDb(SQLiteDatabase _db)
        {
            _db.ExecSQL(SQL_DROP);
        }

        /// <summary>
        /// Prefers the logged-on account, then the newest one, and returns null only when the table
        /// is empty. The hint comes back as "", since no column stores it.
        /// </summary>
        public FrameWork.AuthenticationData AuthenticationData
        {
            get
            {
                using (ICursor crsr = ReadableDatabase.RawQuery(SQL_GET_LOGGED_ON_AUTH_DATA, null))
                {
                    if (crsr.MoveToFirst())
                    {
                        return GetAuthentication(crsr);
                    }
                }
                
                using (var crsr = ReadableDatabase.RawQuery(SQL_GET_PROBABLE_AUTH_DATA, null))
                {
                    if (crsr.MoveToFirst())
                    {
                        return GetAuthentication(crsr);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Reads columns 0 and 1 as uid and pwd, which matches the column order of every query
        /// passed in here.
        /// </summary>
        static FrameWork.AuthenticationData GetAuthentication(ICursor _curs)
        {
            var strUID  =   _curs.GetString(0);
            var strPWD  =   _curs.GetString(1);
        
            return new FrameWork.AuthenticationData(strUID, strPWD, "");
        }

        public FrameWork.AuthenticationData AddAuthentication
        (
            string  _strUID, 
            string  _strPWD,
            string  _strHint
        )
        {
            // A null or empty id writes nothing and returns null.
            if (string.IsNullOrEmpty(_strUID))
            {
                return null;
            }
        
            // The existence check and the insert or update run in one transaction. An existing id,
            // in any letter case, gets only its password replaced.
            WritableDatabase.BeginTransaction();

            if (Exists(_strUID))
            {
                WritableDatabase.ExecSQL
                (
                    SQL_UPD_PWD, 
                    new Java.Lang.Object[] { _strPWD, _strUID }
                );
            }
            else  
            {
                WritableDatabase.ExecSQL
                (
                    SQL_INS_AUTH_DATA, 
                    new Java.Lang.Object[] { _strUID, _strPWD }
                );
            }
            
            WritableDatabase.SetTransactionSuccessful();
            WritableDatabase.EndTransaction();

            // The hint is returned to the caller but is not stored.
            return new FrameWork.AuthenticationData(_strUID, _strPWD, _strHint);
        }

        public void SetToLogon
        (
            string  _strUID
        )
        {
            // Reset and set run in one transaction, so readers never see two flagged rows from
            // this method. If no row matches _strUID, none is flagged afterwards.
            WritableDatabase.BeginTransaction();
            WritableDatabase.ExecSQL(SQL_RESET_LOGON);
            WritableDatabase.ExecSQL
            (
                SQL_SET_LOGON, 
                new Java.Lang.Object[] { _strUID }
            );

            WritableDatabase.SetTransactionSuccessful();
            WritableDatabase.EndTransaction();
        }

        public void AddAuthentication(FrameWork.AuthenticationData _ad)
        {
            AddAuthentication(_ad.UID, _ad.PWD, _ad.Hint);
        }

        public bool Exists(string _uid)
        {
            using (ICursor crsr = ReadableDatabase.RawQuery(SQL_EXISTS, new[] { _uid }))
            {
                return crsr.MoveToFirst();
            }
        }

        public int Count
        {
            get
            {
                using (ICursor crsr = ReadableDatabase.RawQuery(SQL_COUNT, null))
                {
                    // COUNT(*) always returns exactly one row, so the cursor is read without
                    // checking the move.
                    crsr.MoveToFirst();
             
                    return crsr.GetInt(0);
                }
            }
        }

        /// <summary>
        /// _inx is an offset into the logon-then-newest order. Past the last row it returns null.
        /// </summary>
        public FrameWork.AuthenticationData GetAuthData(int _inx)
        {
            using (
                ICursor crsr = ReadableDatabase
                 .RawQuery
                (
                     SQL_GET_AUTHENTICATION_DATA, 
                     new[] { _inx.ToString() }
                )
             )
            {
                if (crsr.MoveToFirst())
                {
                    return GetAuthentication(crsr);
                }
            }

            return null;
        }

        public bool GetAccount
        (
            int                         _inx,
            out string                  _strUID, 
            out byte[]                  _arrPic, 
            out FrameWork.PlayerRankType _rank,
            out FrameWork.CBNCode       _nat
        )
        {
            // Defaults returned when no row exists at _inx: an empty id, no picture, rank -1 and
            // nationality 0.
            _strUID = "";
            _arrPic = null;
            _rank   = (FrameWork.PlayerRankType)(-1);
            _nat    = 0;

            using (
                ICursor crsr = ReadableDatabase
                .RawQuery
                (
                    SQL_GET_ACCOUNT_AT, 
                    new[] { _inx.ToString() }
                )
            )
            {
                if (crsr.MoveToFirst())
                {
                    _strUID = crsr.GetString(1);
                    _arrPic = crsr.GetBlob(2);
                    _rank   = (FrameWork.PlayerRankType)crsr.GetInt(3);

                    // nat is stored as the enum name by SetNat and parsed back here. A NULL or
                    // unknown name leaves _nat at 0.
                    Enum.TryParse(crsr.GetString(4), out _nat);

                    // An empty blob is turned into null, so callers have a single value meaning
                    // "no picture".
                    if (_arrPic != null)
                    {
                        if (_arrPic.Length == 0)
                        {
                            _arrPic = null;
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        public void SetRank
        (
            string                      _strUID,
            FrameWork.PlayerRankType    _rank
        )
        {
            // The rank is passed as its integer value in text form; the INTEGER column affinity
            // stores it as a number.
            WritableDatabase.ExecSQL
            (
                SQL_SET_RANK, 
                new Java.Lang.Object[] { ((int)_rank).ToString(), _strUID }
            );
        }

        public void SetPic
        (
            string              _strUID,
            byte[]              _arrPic
        )
        {
            WritableDatabase.ExecSQL
            (
                SQL_SET_PIC,
                new Java.Lang.Object[] { _arrPic, _strUID }
            );
        }

        public void SetNat
        (
            string              _strUID,
            FrameWork.CBNCode   _code
        )
        {
            WritableDatabase.ExecSQL
            (
                SQL_SET_NAT, 
                new Java.Lang.Object[] { _code.ToString(), _strUID }
            );
        }

        public void SetPWD
        (
            string              _strUID,
            string              _strPWD
        )
        {
            WritableDatabase.ExecSQL
            (
               SQL_SET_PWD, 
               new Java.Lang.Object[] { _strPWD, _strUID }
            );
        }

        public void SetUID
        (
            string              _strUID
        )
        {
            WritableDatabase.ExecSQL
            (
                SQL_SET_UID, 
                new Java.Lang.Object[] { _strUID, _strUID }
            );
        }

        public void Remove
        (
            FrameWork.AuthenticationData     _ad
        )
        {
            WritableDatabase.ExecSQL
            (
                SQL_REM_AUTH_DATA, 
                new Java.Lang.Object[] { _ad.UID }
            );
        }

        /// <summary>
        /// Only updates an existing row matched by pldata.UID and never inserts one. SetUID runs
        /// first so the stored id takes pldata.UID's letter case before the other fields are
        /// written.
        /// </summary>
        public void Save
        (
            ChessCBPlayerData       pldata,
            byte[]                  _arrPic
        )
        {
            SetUID(pldata.UID);
            SetPWD(pldata.UID, pldata.PWD);
            
            SetPic(pldata.UID, _arrPic);
            SetRank(pldata.UID, (FrameWork.PlayerRankType)pldata.Rank.m_nRank);
            SetNat(pldata.UID, pldata.GeoCoords.Country);
        }
    }
}

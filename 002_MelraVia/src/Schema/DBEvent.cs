/*
 * Maps the events table, keeping every value in the CBTournament the row holds. Title, Site and
 * Rounds read and write that object. Date is kept out of the table and stored instead as the
 * integer column Date through _Date. The tournament is created with the row, so the accessors work
 * before any value is set.
 */
using FrameWork;
using SQLite;
using System;
using ChessFrameWork;

namespace MelraVia.Schema
{
    [Table("events")]
    public class DBEvent
    {
        [AutoIncrement,PrimaryKey]
        public int Id { get; set; }

        public String Title
        {
            get
            {
                return Tournament.Title;
            }
            set
            {
                Tournament.Title = value;
            }
        }

        public String Site
        {
            get
            {
                return Tournament.Place;
            }
            set
            {
                Tournament.Place = value;
            }
        }

        [Ignore]
        public CBDate Date
        {
            get
            {
                return Tournament.Date;
            }
            set
            {
                Tournament.Date = value;
            }
        }

        [Column("Date")]
        public int _Date
        {
            get
            {
                // The column holds the integer from CBDate.GetDate, and a CBDate is rebuilt from
                // it on load.
                return Date.GetDate();
            }
            set
            {
                Date = new CBDate(value);
            }
        }

        public int Rounds
        {
            get
            {
                return Tournament.NRounds;
            }
            set
            {
                // Narrowed to short, so values outside the short range wrap in an unchecked
                // context.
                Tournament.NRounds = (short)value;
            }
        }

        [Ignore]
        public CBTournament Tournament { get; set; } = new CBTournament();
    }
}

/*
 * Maps one row of an SQLite table keyed by voters_id, storing each voter's recorded-vote time as a
 * string.
 */
using SQLite;

namespace evtezo.android.Model
{
    public class permit_track
    {
        [PrimaryKey, Column("voters_id")]
        public int voters_id { get; set; }
        public string datetime_voted_recored { get; set; }
        public permit_track(int _voters_id, string _datetime_voted_recored)
        {
            voters_id = _voters_id;
            datetime_voted_recored = _datetime_voted_recored;
        }
        /// <summary>
        /// The parameterless constructor lets the SQLite library create instances when it reads
        /// rows.
        /// </summary>
        public permit_track()
        {
        }
    }
}

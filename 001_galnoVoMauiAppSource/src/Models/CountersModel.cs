/*
 * Immutable description of one meter: nineteen values go into the constructor and come back
 * unchanged through read-only properties. GetCounters deserializes collections of it, and because
 * there is no parameterless constructor, Newtonsoft.Json builds each item through this one.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galnoVo.Framework;

namespace galnoVo.Maui.AppSource.Models
{
    //модель данных для отображения счетчиков
    public class CountersModel
    {
        /// <summary>
        /// Newtonsoft.Json matches JSON keys against these parameter names, ignoring case, so
        /// renaming a parameter stops that value from being filled; a missing key leaves null for
        /// strings and 0 for numbers.
        /// </summary>
        public CountersModel(string status, 
            string serv, 
            string counter_number, 
            string counter_id, 
            string install_place, 
            string install_date, 
            string check_date, 
            string model_name, 
            string sender_name, 
            string org_name, 
            string current_period_1, 
            double volume, 
            double counter, 
            string last_date, 
            int type, 
            string sort, 
            string crc, 
            double max_val, 
            double min_val
            )
        {
            Status = status;
            Serv = serv;
            Counter_number = counter_number;
            Counter_id = counter_id;
            Install_place = install_place;
            Install_date = install_date;
            Check_date = check_date;
            Model_name = model_name;
            Sender_name = sender_name;
            Org_name = org_name;
            Current_period_1 = current_period_1;
            Volume = volume;
            Counter = counter;
            Last_date = last_date;
            Type = type;
            Sort = sort;
            Crc = crc;
            // Max_val and Min_val are only stored; nothing in this class checks Counter or Volume
            // against them.
            Max_val = max_val;
            Min_val = min_val;
        }

        public string Status { get; }

        public string Serv { get; }

        public string Counter_number { get; }

        public string Counter_id { get; }

        public string Install_place { get; }

        public string Install_date { get; }

        public string Check_date { get; }

        public string Model_name { get; }

        public string Sender_name { get; }

        public string Org_name { get; }

        public string Current_period_1 { get; }

        public double Volume { get; }

        public double Counter { get; }

        public string Last_date { get; }

        public int Type { get; }

        public string Sort { get; }

        public string Crc { get; }

        public double Max_val { get; }

        public double Min_val { get; }

        /// <summary>
        /// Returns Counter as is, with no rounding or formatting applied.
        /// </summary>
        public double Counter_Format
        {
            get { return Counter; }
        }
    }
}

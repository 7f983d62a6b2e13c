using System;
using System.Text;
using System.Reflection;

namespace CALVITRO.FIC.Lib.Basic.Classes
{
    /// <summary>
    /// Base class of all statistisc
    /// </summary>
    public abstract class Statistics
    {
        #region STATIC VARIABLES

        /// <summary>
        /// Doubles and floats are printed with seven decimals and group separators from the current
        /// culture.
        /// </summary>
        private const string STATNUMBER_FORMAT = "N7";

        #endregion

        #region PRIVATE VARIABLES

        /// <summary>
        /// description of statistic
        /// </summary>
        private string _Description;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Get description of proceed
        /// </summary>
        public string Description { get { return _Description; } }

        #endregion

        public Statistics(string description)
        {
            this._Description = description;            
        }

        /// <summary>
        /// Retruns formatted string of all properties of statistics
        /// </summary>
        /// <returns>Retruns formatted string of all properties of statistics</returns>
        public virtual string ToInfoString()
        {
            StringBuilder output = new StringBuilder();
            Type type = this.GetType();
            object propVal;
            // Every public instance property is listed, including those of derived classes such as
            // Description and RunTime. The order comes from reflection and is not guaranteed.
            PropertyInfo[] propInfs = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);

            foreach (PropertyInfo info in propInfs)
            {
                propVal = type.InvokeMember(info.Name, BindingFlags.GetProperty, null, this, null);
                // A boxed float cannot be unboxed straight to double, so it is converted instead.
                if ((propVal is double) || (propVal is float))
                {
                    output.AppendLine(info.Name + ": "  + Convert.ToDouble(propVal).ToString(STATNUMBER_FORMAT));
                    continue;
                }
                // A property that returns null would make this line throw.
                output.AppendLine(info.Name + ": " + propVal.ToString());
            }

            return output.ToString();
        }
    }
}

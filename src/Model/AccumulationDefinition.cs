using System.Collections.Generic;

namespace DORROVO.Model
{
    /// <summary>
    /// An entry of the grouping-factor tree: a leaf carries a factor, a group its sub-entries.
    /// </summary>
    public class AccumulationDefinition
    {
        public AccumulationDefinition(string display, string pictureName, double factor)
        {
            Display = display;
            PictureName = pictureName;
            Factor = factor;
        }

        public AccumulationDefinition(string display, string pictureName, List<AccumulationDefinition> subDefinitions)
        {
            Display = display;
            PictureName = pictureName;
            SubDefinitions = subDefinitions;
        }

        public string Display { get; }
        public string PictureName { get; }
        public bool HasImage => !string.IsNullOrEmpty(PictureName);
        /// <summary>
        /// Null for a group.
        /// </summary>
        public double? Factor { get; }
        public List<AccumulationDefinition> SubDefinitions { get; }
    }
}

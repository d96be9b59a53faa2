namespace DORROVO.Model
{
    /// <summary>
    /// One row of an ampacity table.
    /// </summary>
    public class ProfileCurrent
    {
        public ProfileCurrent(double profile, double current1Phase, double current3Phase)
        {
            Profile = profile;
            Current1Phase = current1Phase;
            Current3Phase = current3Phase;
        }

        /// <summary>
        /// Cross-section in mm².
        /// </summary>
        public double Profile { get; }
        /// <summary>
        /// Ampacity in A with two loaded conductors (single-phase).
        /// </summary>
        public double Current1Phase { get; }
        /// <summary>
        /// Ampacity in A with three loaded conductors (three-phase).
        /// </summary>
        public double Current3Phase { get; }
    }
}

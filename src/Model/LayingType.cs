/*
 * Holds, for each laying type, a name, a picture name, a description and a table of rows giving
 * each cross-section's ampacity for single- and three-phase loads. AllTypes lists six types, A1,
 * A2, B1, B2, C and E, each with sixteen rows from 1.5 to 300 mm². A2 is also kept as its own
 * static, so other code and the tests can compare against that exact instance. All members are
 * read-only once built, but the row lists are ordinary List objects shared by every user of the
 * type.
 */
using System.Collections.Generic;

namespace DORROVO.Model
{
    /// <summary>
    /// A laying type with its ampacity table: PVC-insulated copper cable at 30 °C ambient
    /// (IEC 60364-5-52, tables B.52.2, B.52.4 and B.52.10).
    /// </summary>
    public class LayingType
    {
        /// <summary>
        /// Keeps the arguments as given, without null checks or a copy of the list, so the rows
        /// stay in the order the caller wrote them.
        /// </summary>
        public LayingType(string name, string pictureName, string description, List<ProfileCurrent> profiles)
        {
            Name = name;
            PictureName = pictureName;
            Description = description;
            Profiles = profiles;
        }

        /// <summary>
        /// Name is the value the calculator saves under the LayingType property; the tests read
        /// back "C". A saved name that matches no entry of AllTypes gives A2 again.
        /// </summary>
        public string Name { get; }
        public string Description { get; }
        public string PictureName { get; }
        /// <summary>
        /// In ascending order of cross-section, so the first row that passes is the smallest.
        /// </summary>
        public List<ProfileCurrent> Profiles { get; }

        /// <summary>
        /// The default laying type.
        /// </summary>
        public static LayingType A2 { get; } = new LayingType("A2", "verlegeart_a2", "Mehradrige Leitung im Elektroinstallationsrohr in einer wärmegedämmten Wand", new List<ProfileCurrent>()
        {
            new ProfileCurrent(1.5, 14, 13),
            new ProfileCurrent(2.5, 18.5, 17.5),
            new ProfileCurrent(4, 25, 23),
            new ProfileCurrent(6, 32, 29),
            new ProfileCurrent(10, 43, 39),
            new ProfileCurrent(16, 57, 52),
            new ProfileCurrent(25, 75, 68),
            new ProfileCurrent(35, 92, 83),
            new ProfileCurrent(50, 110, 99),
            new ProfileCurrent(70, 139, 125),
            new ProfileCurrent(95, 167, 150),
            new ProfileCurrent(120, 192, 172),
            new ProfileCurrent(150, 219, 196),
            new ProfileCurrent(185, 248, 223),
            new ProfileCurrent(240, 291, 261),
            new ProfileCurrent(300, 334, 298)
        });

        /// <summary>
        /// A2 must be declared above this list: static initializers run in textual order, so with
        /// the two swapped the list would hold null where A2 stands. Reading a table: in A2 the 6
        /// mm² row carries 29 A three-phase and the 10 mm² row 39 A, so a 32 A three-phase load
        /// first passes at 10 mm².
        /// </summary>
        public static List<LayingType> AllTypes { get; } = new List<LayingType>()
        {
            new LayingType("A1", "verlegeart_a1", "Aderleitungen im Elektroinstallationsrohr in einer wärmegedämmten Wand", new List<ProfileCurrent>()
            {
                new ProfileCurrent(1.5, 14.5, 13.5),
                new ProfileCurrent(2.5, 19.5, 18),
                new ProfileCurrent(4, 26, 24),
                new ProfileCurrent(6, 34, 31),
                new ProfileCurrent(10, 46, 42),
                new ProfileCurrent(16, 61, 56),
                new ProfileCurrent(25, 80, 73),
                new ProfileCurrent(35, 99, 89),
                new ProfileCurrent(50, 119, 108),
                new ProfileCurrent(70, 151, 136),
                new ProfileCurrent(95, 182, 164),
                new ProfileCurrent(120, 210, 188),
                new ProfileCurrent(150, 240, 216),
                new ProfileCurrent(185, 273, 245),
                new ProfileCurrent(240, 321, 286),
                new ProfileCurrent(300, 367, 328)
            }),
            A2,
            new LayingType("B1", "verlegeart_b1", "Aderleitungen im Elektroinstallationsrohr auf einer Wand", new List<ProfileCurrent>()
            {
                new ProfileCurrent(1.5, 17.5, 15.5),
                new ProfileCurrent(2.5, 24, 21),
                new ProfileCurrent(4, 32, 28),
                new ProfileCurrent(6, 41, 36),
                new ProfileCurrent(10, 57, 50),
                new ProfileCurrent(16, 76, 68),
                new ProfileCurrent(25, 101, 89),
                new ProfileCurrent(35, 125, 110),
                new ProfileCurrent(50, 151, 134),
                new ProfileCurrent(70, 192, 171),
                new ProfileCurrent(95, 232, 207),
                new ProfileCurrent(120, 269, 239),
                new ProfileCurrent(150, 300, 262),
                new ProfileCurrent(185, 341, 296),
                new ProfileCurrent(240, 400, 346),
                new ProfileCurrent(300, 458, 394)
            }),
            new LayingType("B2", "verlegeart_b2", "Mehradrige Leitung im Elektroinstallationsrohr auf einer Wand", new List<ProfileCurrent>()
            {
                new ProfileCurrent(1.5, 16.5, 15),
                new ProfileCurrent(2.5, 23, 20),
                new ProfileCurrent(4, 30, 27),
                new ProfileCurrent(6, 38, 34),
                new ProfileCurrent(10, 52, 46),
                new ProfileCurrent(16, 69, 62),
                new ProfileCurrent(25, 90, 80),
                new ProfileCurrent(35, 111, 99),
                new ProfileCurrent(50, 133, 118),
                new ProfileCurrent(70, 168, 149),
                new ProfileCurrent(95, 201, 179),
                new ProfileCurrent(120, 232, 206),
                new ProfileCurrent(150, 258, 225),
                new ProfileCurrent(185, 294, 255),
                new ProfileCurrent(240, 344, 297),
                new ProfileCurrent(300, 394, 339)
            }),
            new LayingType("C", "verlegeart_c", "Ein- oder mehradrige Leitung direkt auf einer Wand", new List<ProfileCurrent>()
            {
                new ProfileCurrent(1.5, 19.5, 17.5),
                new ProfileCurrent(2.5, 27, 24),
                new ProfileCurrent(4, 36, 32),
                new ProfileCurrent(6, 46, 41),
                new ProfileCurrent(10, 63, 57),
                new ProfileCurrent(16, 85, 76),
                new ProfileCurrent(25, 112, 96),
                new ProfileCurrent(35, 138, 119),
                new ProfileCurrent(50, 168, 144),
                new ProfileCurrent(70, 213, 184),
                new ProfileCurrent(95, 258, 223),
                new ProfileCurrent(120, 299, 259),
                new ProfileCurrent(150, 344, 299),
                new ProfileCurrent(185, 392, 341),
                new ProfileCurrent(240, 461, 403),
                new ProfileCurrent(300, 530, 464)
            }),
            new LayingType("E", "verlegeart_e", "Mehradrige Leitung frei in Luft, mit Abstand zur Wand", new List<ProfileCurrent>()
            {
                new ProfileCurrent(1.5, 22, 18.5),
                new ProfileCurrent(2.5, 30, 25),
                new ProfileCurrent(4, 40, 34),
                new ProfileCurrent(6, 51, 43),
                new ProfileCurrent(10, 70, 60),
                new ProfileCurrent(16, 94, 80),
                new ProfileCurrent(25, 119, 101),
                new ProfileCurrent(35, 148, 126),
                new ProfileCurrent(50, 180, 153),
                new ProfileCurrent(70, 232, 196),
                new ProfileCurrent(95, 282, 238),
                new ProfileCurrent(120, 328, 276),
                new ProfileCurrent(150, 379, 319),
                new ProfileCurrent(185, 434, 364),
                new ProfileCurrent(240, 514, 430),
                new ProfileCurrent(300, 593, 497)
            })
        };
    }
}

/*
 * Holds static cockpit state shared by the whole program: the selected cockpit model, a connection
 * state number, load-screen flags and a pair of topmost flags. Other code reads and writes these
 * directly.
 */
namespace SolvoRio.Models.General
{
    /// <summary>
    /// Class of cockpit types.
    /// </summary>
    public class Cockpit
    {
        /// <summary>
        /// Starts as Cessna172 until other code assigns a different CockpitType member.
        /// </summary>
        public static CockpitType ct = CockpitType.Cessna172;
        public static int estatConnexio = 0;
        public static bool loadScreen = false;
        public static string loadScreenName = "";
        public static bool topMostChange = false; // Perquè canviï el topMost a True o False
        public static bool topMostValue = false; // Valor del topMost

        /// <summary>
        /// Enum of cockpit types.
        /// </summary>
        public enum CockpitType
        {
            Cessna172,
            Cessna182,
            MooneyBravo,
            Baron58,
            Generic,
            Generic2,
            Generic400,
            Generic600,
            EagletP92,
            Grob115,
        }
    }
}

namespace SolvoRio.Interface
{
    /// <summary>
    /// Base class of the singular aircraft instruments; each keeps its own static update() and save().
    /// </summary>
    public class Instrument
    {
    }
}

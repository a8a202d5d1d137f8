namespace GarriVel.GraphicsAmplifier.Domain.Enums
{
    /// <summary>
    /// Graphics mode that the BIOS reports
    /// </summary>
    public enum GraphicsAmplifierMState
    {
        Unknown = 0,
        DualGfx = 1
    }
}

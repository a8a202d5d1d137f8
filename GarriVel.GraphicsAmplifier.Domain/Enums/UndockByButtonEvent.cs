namespace GarriVel.GraphicsAmplifier.Domain.Enums
{
    /// <summary>
    /// What undocking by the amplifier's button does (registry value UndockByButtonEvent)
    /// </summary>
    public enum UndockByButtonEvent
    {
        AskRestart,
        Restart,
        Shutdown
    }
}

namespace BelneLia.TorroRex.Infrastructure
{
    /// <summary>
    /// How the shell was launched: on its own (PIMS) or by the host planning program.
    /// </summary>
    public enum AFAMRunMode
    {
        PIMS,
        AssayManager,
        SimulationCentreAssayEditor
    }
}

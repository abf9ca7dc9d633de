namespace rensatro
{
    /// <summary>
    /// The back-end the build talks to. DEV is 0: sandbox links and test payment data.
    /// </summary>
    public enum ProductionCode
    {
        DEV,
        PRODUCTION
    }
}

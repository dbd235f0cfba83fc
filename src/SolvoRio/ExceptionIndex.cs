namespace SolvoRio
{
    /// <summary>
    /// Controls written to X-Plane by getXPlanePacketToWriteExceptions in DataRefCollection and
    /// DataRefCollection2; each value is the index that both use for the same dataref.
    /// </summary>
    public enum ExceptionIndex
    {
        BeaconON,
        LandingLightsON,
        TaxiLightsON,
        NavLightsON,
        StrobeLightsON,
        FlapHandle,
        ElevatorTrim,
        RudderTrim,
        AileronTrim,
        APHeading,
        APNAVOn,
        APAprroch,
        RadioStackCommOne,
        RadioStackCommTwo,
        RadioStackOrNAV,
        RadioStackNavOne,
        RadioStackNavTwo,
        RadioStackMarker,
        RadioStackDME,
        RadioStackADF,
        SyncGyro,
        BatCrossTie,
        AvionicsOn,
        APArm,
        APAltVs,
        APAlt,
        PFDSW,
    }
}

namespace SolvoRio
{
    /// <summary>
    /// Controls written to X-Plane by DataRefCollection2.getXPlanePacketToWriteExceptions; each value is
    /// the case number that DataRefCollection.getXPlanePacketToWriteExceptions uses for the same dataref.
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

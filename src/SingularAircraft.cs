/*
 * Runs a fixed set of aircraft instruments together. updateAll asks each of 39 instruments to
 * update, and saveAll asks the same 39 to save, in the same order. The class keeps no state of its
 * own, so every call goes straight to the instruments it names.
 */
using SolvoRio.Models.SingularAircraftInstruments;

namespace SolvoRio.Models
{
    public class SingularAircraft
    {
        /// <summary>
        /// The constructor sets nothing, so updateAll or saveAll can be called as soon as an
        /// instance exists.
        /// </summary>
        public SingularAircraft()
        {

        }

        /// <summary>
        /// Refreshes every instrument once.
        /// </summary>
        public void updateAll()
        {
            // The calls run one after another on the caller's thread. If one throws, the
            // instruments after it in the list are skipped on that pass and the exception reaches
            // the caller.
            Airspeed.update();
            Altimeter.update();
            Ammeters.update();
            Attitude.update();
            Batteries.update();
            BrakePress.update();
            ConnectionLink.update();
            Coolant.update();
            EngIntakeTemp.update();
            Flaps.update();
            FuelFlow.update();
            FuelLevel.update();
            HydFilter.update();
            HydLevel.update();
            HydPump1.update();
            HydPump2.update();
            HydraulicPressure.update();
            HydraulicTemperature.update();
            IndicatorCautions.update();
            IndicatorInfo.update();
            IndicatorWarnings.update();
            LambdaValue.update();
            LandingGear.update();
            OilPress.update();
            Radiostack.update();
            RPM.update();
            Surface.update();
            SwitchTrimSurface.update();
            Throttle.update();
            Trim.update();
            TurboPress.update();
            TurnCoordinator.update();
            HSI.update();
            VerticalSpeed.update();
            MasterCaution.update();
            OAT.update();
            AngleAttack.update();
            AntiFireSystem.update();
            Propeller.update();
        }

        /// <summary>
        /// Lists the same instruments in the same order as updateAll. An instrument added to only
        /// one of the two methods would be refreshed but never saved, or the reverse.
        /// </summary>
        public void saveAll()
        {
            Airspeed.save();
            Altimeter.save();
            Ammeters.save();
            Attitude.save();
            Batteries.save();
            BrakePress.save();
            ConnectionLink.save();
            Coolant.save();
            EngIntakeTemp.save();
            Flaps.save();
            FuelFlow.save();
            FuelLevel.save();
            HydFilter.save();
            HydLevel.save();
            HydPump1.save();
            HydPump2.save();
            HydraulicPressure.save();
            HydraulicTemperature.save();
            IndicatorCautions.save();
            IndicatorInfo.save();
            IndicatorWarnings.save();
            LambdaValue.save();
            LandingGear.save();
            OilPress.save();
            Radiostack.save();
            RPM.save();
            Surface.save();
            SwitchTrimSurface.save();
            Throttle.save();
            Trim.save();
            TurboPress.save();
            TurnCoordinator.save();
            HSI.save();
            VerticalSpeed.save();
            MasterCaution.save();
            OAT.save();
            AngleAttack.save();
            AntiFireSystem.save();
            Propeller.save();
        }
    }
}

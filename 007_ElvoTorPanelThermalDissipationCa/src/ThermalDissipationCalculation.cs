/*
 * Computes a panel's thermal figures from the project's input and writes them into a new
 * OutputData on the same project. Calculate runs a fixed order: total equipment power, then
 * effective panel surface. Only for a positive surface does it go on to air-conditioner power, fan
 * airflow and heater power. For a known material it then also computes the inside temperature
 * extremes and the Yes/No cooling and heater flags. Each later step reads values that earlier
 * steps stored in OutputData, so this order must be kept.
 */
using System;
using System.Linq;
using ElvoTor.CommonTools;
using ElvoTor.PanelThermalDissipation.XmlModel;

namespace ElvoTor.PanelThermalDissipation.Calculation
{
    public static class ThermalDissipationCalculation
    {
        public static void Calculate(ELVOTOR_PANEL_THERMAL_DISSIPATION project)
        {
            // A fresh output object stops results of an earlier call from surviving when later
            // steps are skipped.
            project.OutputData = new ctOutputData();
            EquipmentsPowerDissipation(project);
            // A missing panel, a non-positive dimension, or a surface that rounds to 0 skips every
            // remaining output.
            if (PanelSurface(project))
            {
                AirConditionerPower(project);
                FanAirflow(project);
                HeaterResistorPower(project);
                // Inside temperatures divide by the conduction coefficient, so they are only
                // computed when it is not zero.
                if (ConductionCoefficient.GetFromMaterial(project.InputData.Panel.Material) != 0)
                {
                    project.OutputData.TemperatureMinInside =
                        GetTemperatureInside(project, project.InputData.Temperature.MinOutside);
                    project.OutputData.TemperatureMaxInside =
                        GetTemperatureInside(project, project.InputData.Temperature.MaxOutside);
                    CoolingSolutionNeeded(project);
                    HeaterResistorNeeded(project);
                }
            }

            // A negative heater power means MinOutside is above MinInside, so it is reported as
            // null rather than as a negative wattage.
            if (project.OutputData.HeaterResistorPower < 0)
                project.OutputData.HeaterResistorPower = null;
        }

        private static void HeaterResistorNeeded(ELVOTOR_PANEL_THERMAL_DISSIPATION project)
        {
            // Compares the rounded inside minimum from GetTemperatureInside: for example, -8 below
            // a required 5 gives Yes, and equal values give No.
            if (project.OutputData.TemperatureMinInside < project.InputData.Temperature.MinInside)
                project.OutputData.HeaterResistorRequired = "Yes";
            else
                project.OutputData.HeaterResistorRequired = "No";
        }

        private static void CoolingSolutionNeeded(ELVOTOR_PANEL_THERMAL_DISSIPATION project)
        {
            if (project.OutputData.TemperatureMaxInside > project.InputData.Temperature.MaxInside)
                project.OutputData.CoolingSolutionRequired = "Yes";
            else
                project.OutputData.CoolingSolutionRequired = "No";
        }


        private static void EquipmentsPowerDissipation(ELVOTOR_PANEL_THERMAL_DISSIPATION project)
        {
            // A missing busbar contributes 0, and each part number adds its unit dissipation times
            // its equipment count.
            var powerDissipation = project.InputData.Busbar?.PowerDissipation ?? 0.0;
            powerDissipation += project.InputData.Equipments.PartNumber.Sum(e => e.PowerDissipation * e.Equipment.Count);

            // ConcurrencyFactor is a percentage. For example, busbar 50 W plus parts 10 W × 3 and
            // 20 W × 1 gives 100 W, and a factor of 80 turns that into 80.00 W.
            var concurrencyFactor = project.InputData.Equipments.ConcurrencyFactor/100.0;
            project.OutputData.TotalPowerDissipation = Math.Round(powerDissipation * concurrencyFactor, 2);
        }

        private static bool PanelSurface(ELVOTOR_PANEL_THERMAL_DISSIPATION project)
        {
            var panel = project.InputData.Panel;
            if (panel == null || panel.Width <= 0 || panel.Height <= 0 || panel.Depth <= 0)
                return false;

            // The dimensions are passed from meter to millimeter, so the formulas below give mm².
            var width = ConvertToMillimeter(panel.Width);
            var height = ConvertToMillimeter(panel.Height);
            var depth = ConvertToMillimeter(panel.Depth);

            double panelSurface = 0;
            // Each placing type uses its own weighted sum of face areas. For example, type A at 1
            // m × 2 m × 0.5 m gives 1.8·2000·1500 + 1.4·1000·500 = 6,100,000 mm². An unknown type
            // throws instead of returning false.
            switch (panel.PlacingType)
            {
                case "A" : panelSurface = 1.8 * height * (width + depth) + 1.4 * width * depth;
                    break;
                case "B" : panelSurface = 1.4 * depth * (height + width) + 1.8 * width * height;
                    break;
                case "C" : panelSurface = 1.8 * width * height + 1.4 * width * depth + depth * height;
                    break;
                case "D" : panelSurface = 1.4 * width * (height + depth) + 1.8 * depth * height;
                    break;
                case "E" : panelSurface = 1.4 * height * (width + depth) + 1.4 * width * depth;
                    break;
                case "F" : panelSurface = 1.4 * width * (height + depth) + depth * height;
                    break;
                case "G" : panelSurface = 1.8 * height * (width + depth) + 0.7 * width * depth;
                    break;
                case "H" : panelSurface = 1.4 * depth * height + 1.8 * width * height + 0.7 * width * depth;
                    break;
                case "J" : panelSurface = 1.8 * width * height + 0.7 * width * depth + depth * height;
                    break;
                case "K" : panelSurface = 1.4 * width * height + 1.8 * depth * height + 0.7 * width * depth;
                    break;
                case "L" : panelSurface = 1.4 * height * (width + depth) + 0.7 * width * depth;
                    break;
                case "M" : panelSurface = 1.4 * width * height + 0.7 * width * depth + depth * height;
                    break;
                default :
                    throw new ArgumentException($"Not supported placing type '{panel.PlacingType}'!");
            }
            // Converts mm² to m², so the example becomes 6.1. Rounding to three decimals can turn
            // a very small panel into 0.
            panelSurface /= 1000000;
            project.OutputData.PanelSurface = Math.Round(panelSurface, 3);
            return project.OutputData.PanelSurface > 0;
        }

        private static void AirConditionerPower(ELVOTOR_PANEL_THERMAL_DISSIPATION project)
        {
            var panelSurface = project.OutputData.PanelSurface;
            var wattLosses    = project.OutputData.TotalPowerDissipation;
            var insideTemp    = project.InputData.Temperature.MaxInside;
            var outsideTemp   = project.InputData.Temperature.MaxOutside;
            var condCoeff     = ConductionCoefficient.GetFromMaterial(project.InputData.Panel.Material);

            // For example, 80 W, steel 5.5, 6.1 m², MaxInside 35 and MaxOutside 40 give 80 −
            // 5.5·6.1·(−5) = 247.75 W. A coefficient of 0 makes the result equal the losses.
            var refrigerationPower = wattLosses - (condCoeff * panelSurface * (insideTemp - outsideTemp));
            project.OutputData.AirConditionerPower = Math.Round(refrigerationPower.Value, 2);
        }

        private static void FanAirflow(ELVOTOR_PANEL_THERMAL_DISSIPATION calculationData)
        {
            var wattLosses    = calculationData.OutputData.TotalPowerDissipation;
            var insideTemp    = calculationData.InputData.Temperature.MaxInside;
            var outsideTemp   = calculationData.InputData.Temperature.MaxOutside;
            const double airFlow = 3.1;

            // A zero temperature difference would divide to infinity or NaN, so the airflow is
            // left null instead.
            if (insideTemp == outsideTemp)
            {
                calculationData.OutputData.FanAirflow = null;
                return;
            }

            // With the same example, 3.1·80/(35 − 40) = −49.6, so the sign follows the temperature
            // difference.
            var valueInW = Math.Round(airFlow * wattLosses / (insideTemp - outsideTemp), 2);
            calculationData.OutputData.FanAirflow = valueInW;
        }

        private static void HeaterResistorPower(ELVOTOR_PANEL_THERMAL_DISSIPATION project)
        {
            var panelSurface = project.OutputData.PanelSurface;
            var condCoeff    = ConductionCoefficient.GetFromMaterial(project.InputData.Panel.Material);
            var insideTemp   = project.InputData.Temperature.MinInside;
            var outsideTemp  = project.InputData.Temperature.MinOutside;

            // For example, 5.5·6.1·(5 − (−10)) = 503.25 W. The value turns negative when
            // MinOutside exceeds MinInside.
            var heaterPowerRequired = Math.Round((condCoeff * panelSurface * (insideTemp - outsideTemp)).Value, 2);
            project.OutputData.HeaterResistorPower = heaterPowerRequired;
        }

        private static int GetTemperatureInside(ELVOTOR_PANEL_THERMAL_DISSIPATION project, int outsideTemperatureExtremity)
        {
            var wattLosses    = project.OutputData.TotalPowerDissipation;
            var panelSurface  = project.OutputData.PanelSurface;
            var condCoeff     = ConductionCoefficient.GetFromMaterial(project.InputData.Panel.Material);
            // This is only reached with a nonzero coefficient. For example, 80/(5.5·6.1) + 40 ≈
            // 42.38, which becomes 42.
            var inTemperature = wattLosses / (condCoeff * panelSurface) + outsideTemperatureExtremity;
            // Math.Round on a decimal rounds midpoints to even, so 42.5 gives 42 and 43.5 gives
            // 44.
            return (int) Math.Round((decimal) inTemperature.Value);
        }

        private static double ConvertToMillimeter(double dimension)
        {
            return ConvertDataHelper.ConvertValueToLengthUnit(dimension, "meter",
                       "millimeter");
        }
    }
}

/*
 * Checks the thermal calculation against one sample project: it loads the project XML, runs the
 * calculation, which writes its results into OutputData, and compares them with fixed numbers.
 * Each test loads its own copy and changes inputs first, so no change carries into another test.
 * The cases cover the full results, a placing type the calculation refuses, every placing type the
 * model lists, missing panel sizes, and equal temperatures with no busbar.
 */
using System;
using System.IO;
using System.Linq;
using ElvoTor.PanelThermalDissipation.Calculation;
using ElvoTor.PanelThermalDissipation.XmlModel;
using Xunit;

namespace ElvoTor.PanelThermalDissipation.Tests
{
    public class ThermalCalculationTests
    {
        /// <summary>
        /// Looks for Data/project.xml in the folder of the test assembly, so the data file has to
        /// be copied next to the built tests.
        /// </summary>
        internal static string ProjectFile =>
            Path.Combine(Path.GetDirectoryName(typeof(ThermalCalculationTests).Assembly.Location), "Data", "project.xml");

        internal static ELVOTOR_PANEL_THERMAL_DISSIPATION LoadProject() => ELVOTOR_PANEL_THERMAL_DISSIPATION.Load(ProjectFile);

        [Fact]
        public void Calculate_WritesEveryResultToOutputData()
        {
            // The sample file has no OutputData (see the XML tests), so all of it comes from this
            // call.
            var project = LoadProject();

            ThermalDissipationCalculation.Calculate(project);

            var output = project.OutputData;
            // (50 busbar + 3 x 100 + 2 x 50) x 80 %
            Assert.Equal(360, output.TotalPowerDissipation);
            // type A, 2000 x 800 x 600 mm: 1.8*2000*1400 + 1.4*800*600 mm²
            Assert.Equal(5.712, output.PanelSurface);
            Assert.Equal(45.84, output.AirConditionerPower);
            Assert.Equal(111.6, output.FanAirflow);
            Assert.Equal(314.16, output.HeaterResistorPower);
            Assert.Equal(6, output.TemperatureMinInside);
            Assert.Equal(36, output.TemperatureMaxInside);
            Assert.Equal("Yes", output.CoolingSolutionRequired);
            Assert.Equal("No", output.HeaterResistorRequired);
            // The results stand in the project XML after InputData.
            Assert.Equal(new[] { "InputData", "OutputData" }, project.Untyped.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("360", project.Untyped.Element("OutputData").Attribute("TotalPowerDissipation").Value);
        }

        [Fact]
        public void Calculate_UnknownPlacingType_GivesItsError()
        {
            var project = LoadProject();
            // "Z" is not in the model's list, so the calculation stops with an ArgumentException.
            project.InputData.Panel.PlacingType = "Z";

            var ex = Assert.Throws<ArgumentException>(() => ThermalDissipationCalculation.Calculate(project));

            Assert.Equal("Not supported placing type 'Z'!", ex.Message);
        }

        [Fact]
        public void Calculate_KnowsEveryPlacingTypeOfTheModel()
        {
            // The model's placing type list and the calculation must agree (the model listed I,
            // which the calculation refuses, and lacked M).
            foreach (string placingType in tPlacingType.TypeDefinition.RestrictionFacets.Enumeration.Cast<string>())
            {
                var project = LoadProject();
                project.InputData.Panel.PlacingType = placingType;

                ThermalDissipationCalculation.Calculate(project);

                // The placing type is the failure message, so a failing run names the type that
                // broke it.
                Assert.True(project.OutputData.PanelSurface > 0, placingType);
            }
        }

        [Fact]
        public void Calculate_WithoutPanelSizes_GivesOnlyTheTotal()
        {
            var project = LoadProject();
            // A depth of zero leaves the panel without a full size.
            project.InputData.Panel.Depth = 0;
            // OutputData is filled in first so the test can show that old size-based values are
            // set back to null, not left behind.
            project.OutputData = new ctOutputData { PanelSurface = 1, AirConditionerPower = 2 };

            ThermalDissipationCalculation.Calculate(project);

            Assert.Equal(360, project.OutputData.TotalPowerDissipation);
            Assert.Null(project.OutputData.PanelSurface);
            Assert.Null(project.OutputData.AirConditionerPower);
            Assert.Null(project.OutputData.CoolingSolutionRequired);
        }

        [Fact]
        public void Calculate_NoAirflowAtEqualTemperatures_NoHeaterWhenWarmEnough()
        {
            var project = LoadProject();
            var temperature = project.InputData.Temperature;
            // With the outside maximum equal to the inside maximum the difference is zero, so no
            // fan airflow is reported.
            temperature.MaxOutside = temperature.MaxInside;
            temperature.MinOutside = 10;
            project.InputData.Busbar = null;
            // Setting the attribute to null removes it, so the default factor is used.
            project.InputData.Equipments.Untyped.SetAttributeValue("ConcurrencyFactor", null);

            ThermalDissipationCalculation.Calculate(project);

            // no busbar; the concurrency factor defaults to 80 %
            Assert.Equal(320, project.OutputData.TotalPowerDissipation);
            Assert.Null(project.OutputData.FanAirflow);
            // 5.5 * 5.712 * (5 - 10) is negative: no heater power is reported
            Assert.Null(project.OutputData.HeaterResistorPower);
            Assert.Equal("No", project.OutputData.HeaterResistorRequired);
        }
    }
}

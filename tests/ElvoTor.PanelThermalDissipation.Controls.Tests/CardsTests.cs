/*
 * Reaches PropertyCardPopulator only through reflection. Call finds a static method by name on the
 * type looked up from the controls assembly and rethrows what that method threw, so assertions see
 * its own exception type rather than TargetInvocationException. Each test reads a fresh project,
 * builds the cards it needs, edits their properties by id and accepts the changes on each card.
 * Only then does it run the Save calls, which write into the model objects the assertions and the
 * calculation read.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ElvoTor.PanelThermalDissipation.Calculation;
using ElvoTor.PanelThermalDissipation.XmlModel;
using SeePropertyCard.Api;
using Xunit;

namespace ElvoTor.PanelThermalDissipation.Controls.Tests
{
    /// <summary>
    /// GetThermalDissipationData's save path without the WPF grid: the property cards are made from
    /// the project by PropertyCardPopulator from the Env definition files, edited as a user would,
    /// and saved back in SaveToModel's order; then 007 calculates.
    /// </summary>
    public class CardsTests : SeePropertyCard.Tests.PropertyCardTestBase
    {
        /// <summary>
        /// Env and Data are read from folders beside the test assembly.
        /// </summary>
        static readonly string s_bin = Path.GetDirectoryName(typeof(CardsTests).Assembly.Location);
        static readonly string s_env = Path.Combine(s_bin, "Env");
        /// <summary>
        /// Assembly.GetType gives null for an unknown name, and Call would then fail with
        /// NullReferenceException.
        /// </summary>
        static readonly Type s_populator = typeof(HtmlPopulator).Assembly.GetType("ElvoTor.PanelThermalDissipation.Controls.PropertyCardPopulator");

        static object Call(string name, params object[] args)
        {
            try
            {
                // The method is found by name alone, public or not, and invoked with no instance
                // since it is static.
                return s_populator.GetMethod(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                // Unwrapping keeps the exception type the populator threw, which Cards_Faults
                // asserts.
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Parsed anew on each call, so edits in one test never reach another.
        /// </summary>
        static ELVOTOR_PANEL_THERMAL_DISSIPATION Project() => ELVOTOR_PANEL_THERMAL_DISSIPATION.Load(Path.Combine(s_bin, "Data", "project.xml"));

        [Fact]
        public void GetThermalDissipationData_CardsSavedToModel()
        {
            ELVOTOR_PANEL_THERMAL_DISSIPATION project = Project();
            ctInputData input = project.InputData;
            ApiDocument panel = (ApiDocument)Call("CreatePanelSurfaceDefinition", input.Panel, s_env);
            ApiDocument temperatures = (ApiDocument)Call("CreateTemperaturesDefinition", input.Temperature, s_env);
            ApiDocument equipments = (ApiDocument)Call("CreateEquipmentsDefinition", input.Equipments, s_env);
            ApiDocument busbar = (ApiDocument)Call("CreateBusbarDefinition", input.Busbar, s_env);
            ApiDocument factor = (ApiDocument)Call("CreateConcurrencyFactorDefinition", input.Equipments.ConcurrencyFactor, s_env);
            ApiDocument attributes = (ApiDocument)Call("CreateProjectAttributesDefinition", input.UserAttribute, s_env);

            // The cards show the project; a panel with a part number has its sizes locked.
            Assert.Equal(new[] { "PN-1 (Qty. 3)", "PN-2 (Qty. 2)" }, equipments.GetCategoryById("Equipments").Items.OfType<DoubleProperty>().Select(p => p.Name));
            Assert.True(panel.GetPropertyById<DoubleProperty>("Width").ReadOnly);
            // Card values are decimals, here 0.8m.
            Assert.Equal(0.8m, panel.GetPropertyById<DoubleProperty>("Width").Value);
            Assert.Equal("R&D", attributes.GetPropertyById<StringProperty>("ProjectAttribute1Value").Value);

            // The user's edits.
            equipments.GetPropertyById<DoubleProperty>("PN-2").Value = 80;
            temperatures.GetPropertyById<DoubleProperty>("MaxInside").Value = 40.7m;
            temperatures.GetPropertyById<DoubleProperty>("MinOutside").Value = -5.5m;
            busbar.GetPropertyById<DoubleProperty>("Busbar").Value = 70;
            factor.GetPropertyById<DoubleProperty>("ConcurrencyFactor").Value = 60;
            panel.GetPropertyById<StringWithButtonsProperty>("PlacingTypе").Value = "C";
            panel.GetPropertyById<StringProperty>("MaterialProperty").Value = "Aluminium";
            // Emptying attribute 1's value and naming attribute 2 show how user attribute entries
            // are removed and added on save.
            attributes.GetPropertyById<StringProperty>("ProjectAttribute1Value").Value = "";
            attributes.GetPropertyById<StringProperty>("ProjectAttribute2Name").Value = "Site";
            // AcceptChanges is called on every card before any Save call reads it.
            foreach (ApiDocument card in new[] { panel, temperatures, equipments, busbar, factor, attributes })
                card.AcceptChanges();

            // Busbar, concurrency factor, equipments, panel and temperatures are saved into the
            // project; user attributes go straight into the list they came from.
            Call("SaveBusbarValue", project, busbar);
            Call("SaveConcurrencyFactorValue", project, factor);
            Call("SaveEquipmentsValues", project, equipments);
            Call("SavePanelValues", project, panel);
            Call("SaveTemperaturesValues", project, temperatures);
            Call("SaveProjectAttributeValues", input.UserAttribute, attributes);
            ThermalDissipationCalculation.Calculate(project);

            // PN-1 keeps its 100 W, PN-2 takes the edited 80 W.
            Assert.Equal(new[] { 100d, 80d }, input.Equipments.PartNumber.Select(p => p.PowerDissipation));
            Assert.Equal(40, input.Temperature.MaxInside);           // the fraction is dropped
            // The fraction is dropped toward zero: -5.5 becomes -5, not -6.
            Assert.Equal(-5, input.Temperature.MinOutside);
            Assert.Equal(70, input.Busbar.PowerDissipation);
            Assert.Equal(60, input.Equipments.ConcurrencyFactor);
            Assert.Equal("C", input.Panel.PlacingType);
            Assert.Equal("Aluminium", input.Panel.Material);
            // The part number was not edited and stays.
            Assert.Equal("CAB-1", input.Panel.PartNumber);
            // Each entry pairs a key with its text: the emptied ProjectAttribute1Value entry is
            // gone, ProjectAttribute1Name keeps Customer, and a new ProjectAttribute2Name entry
            // holds Site.
            Assert.Equal(new[] { "ProjectAttribute1Name=Customer", "ProjectAttribute2Name=Site" },
                input.UserAttribute.Select(a => a.AttributeName + "=" + a.AttributeValue));
            // 007 calculated the edited project: (100 W x 3 + 80 W x 2 + 70 W busbar) at 60 %.
            Assert.Equal(318, project.OutputData.TotalPowerDissipation);
        }

        [Fact]
        public void Cards_Faults()
        {
            ELVOTOR_PANEL_THERMAL_DISSIPATION project = Project();
            // An emptied equipment loss is not saved as missing: the save throws.
            ApiDocument equipments = (ApiDocument)Call("CreateEquipmentsDefinition", project.InputData.Equipments, s_env);
            // The loss is set to null, not to zero.
            equipments.GetPropertyById<DoubleProperty>("PN-1").Value = null;
            // Call's unwrapping lets the InvalidOperationException from the save itself be
            // asserted.
            Assert.Throws<InvalidOperationException>(() => Call("SaveEquipmentsValues", project, equipments));
            // A missing definition file throws before any card is made.
            Assert.ThrowsAny<IOException>(() => Call("CreateBusbarDefinition", project.InputData.Busbar, s_bin));
        }
    }
}

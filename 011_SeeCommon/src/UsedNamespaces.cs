// Namespaces the files name in using directives but take nothing from. Declared here so the
// directives resolve; they hold no types.
namespace SeePLMInterfaceCOM { }
namespace SPMPLMClientBase { }
namespace SeeSPMPLMClientBaseHelpers { }
namespace SeeXmlLog { }
namespace SeeWOSelection.BSP { }
namespace DevExpress.Data.Filtering { }
namespace DevExpress.Data.Linq { }
namespace DevExpress.Data.Linq.Helpers { }
namespace DevExpress.XtraGrid { }
namespace DevExpress.Xpf.Grid.HitInfo { }
namespace DevExpress.Xpf.Core.ServerMode { }
namespace DevExpress.Mvvm.Native { }
namespace SeeCommon.AboutDialogEx.Builder.Internal { }
namespace Model.Validation.Behavior { }
namespace SeeCommon.EnterTextWindow { }
namespace SeeCommon.Dialogs { }
namespace SeeCommon.EQLParserInterface { }
namespace SeeCommon.ProtectionConfigurationControl.DataAccess { }

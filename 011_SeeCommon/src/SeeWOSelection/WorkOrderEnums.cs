namespace SeeWOSelection
{
    /// <summary>
    /// Represents the types of the SeeDMA Selection Work Order.
    /// </summary>
    public enum WOType
    {
        /// <summary>
        /// Indicates the LH Design Work Order type.
        /// </summary>
        LHDesign = 1,

        /// <summary>
        /// Indicates the SR Design Work Order type.
        /// </summary>
        SRDesign = 2,

        /// <summary>
        /// Indicates the WH Design Work Order type.
        /// </summary>
        WHDesign = 3,

        /// <summary>
        /// Indicates the PH Collect Work Order type.
        /// </summary>
        Collect = 4,

        /// <summary>
        /// Indicates the Equipment Work Order type.
        /// </summary>
        Equipment = 5,

        /// <summary>
        /// Indicates the MultiDomain Work Order type.
        /// </summary>
        MultiDomain = 6,

        /// <summary>
        /// Indicates the MR Collect Work Order type.
        /// </summary>
        MRCollect = 7
    }

    /// <summary>
    /// Represents the SeePLM domain.
    /// </summary>
    public enum SeeSPMPLMDomain
    {
        /// <summary>
        /// Indicates the undefined domain.
        /// </summary>
        ePLMDC_Undefined = 0,

        /// <summary>
        /// Indicates the Logic Hardware domain.
        /// </summary>
        ePLMDC_LH,

        /// <summary>
        /// Indicates the Installation domain.
        /// </summary>
        ePLMDC_Install,

        /// <summary>
        /// Indicates the System domain.
        /// </summary>
        ePLMDC_Systems,

        /// <summary>
        /// Indicates the Network Functions domain.
        /// </summary>
        ePLMDC_WH,

        /// <summary>
        /// Indicates all domains.
        /// </summary>
        ePLMDC_All,

        /// <summary>
        /// Indicates the Abstract Hardware domain.
        /// </summary>
        ePLMDC_GH,

        /// <summary>
        /// Indicates the Physical Hardware domain.
        /// </summary>
        ePLMDC_PH,

        /// <summary>
        /// Indicates the Connected Devices domain.
        /// </summary>
        ePLMDC_CD,

        /// <summary>
        /// Indicates the Wire Data domain.
        /// </summary>
        ePLMDC_WD
    }

    /// <summary>
    /// Represents the see SPM PLM version.
    /// </summary>
    public enum SeeSPMPLMVersion
    {
        /// <summary>
        /// Holds version 4.0.0
        /// </summary>
        SeeSPMPLM4000,
        /// <summary>
        /// Holds version 4.1.0
        /// </summary>
        SeeSPMPLM4100,
        /// <summary>
        /// Holds version 4.2.0
        /// </summary>
        SeeSPMPLM4200,
        /// <summary>
        /// Holds version 4.3.0
        /// </summary>
        SeeSPMPLM4300,
        /// <summary>
        /// Holds version 4.4.0
        /// </summary>
        SeeSPMPLM4400,
        /// <summary>
        /// Holds version 4.5.0
        /// </summary>
        SeeSPMPLM4500,
        /// <summary>
        /// Holds version 4.6.0
        /// </summary>
        SeeSPMPLM4600,
        /// <summary>
        /// Holds version 4.7.0
        /// </summary>
        SeeSPMPLM4700,
        /// <summary>
        /// Holds version 4.8.0
        /// </summary>
        SeeSPMPLM4800
    }

    /// <summary>
    /// Describes the status of the Work Order selection.
    /// </summary>
    public enum SelectionStatus
    {
        /// <summary>
        /// Indicates the situation when the Work Order Selection component failed to initialize itself properly.
        /// </summary>
        InitializationFailed = 1,

        /// <summary>
        /// Indicates the situation when we cancelled the selection.
        /// </summary>
        Canceled = 2,

        /// <summary>
        /// Indicates the situation when we selected the work order only.
        /// </summary>
        WOSelected = 3,

        /// <summary>
        /// indicates the situation when we selected Work Order together with the product.
        /// </summary>
        ProductSelected = 4,

        /// <summary>
        /// Indicates the situation when we transfered the non-registered component parameters.
        /// </summary>
        NotRegisteredComponent = 5
    }

    /// <summary>
    /// Describes type of the SeePLM Work Order.
    /// </summary>
    public enum EdbWorkOrderType
    {
        /// <summary>
        /// Indicates the Design Work Order set.
        /// </summary>
        Design,

        /// <summary>
        /// Indicates the Collect Work Order set.
        /// </summary>
        Collect,

        /// <summary>
        /// Indicates the Equipment Work Order set.
        /// </summary>
        Equipment,

        /// <summary>
        /// Indicates the MultiDomain Work Order set.
        /// </summary>
        MultiDomain = 4,

        /// <summary>
        /// Indicates the MRCollect Work Order set.
        /// </summary>
        MRCollect = 5,

        /// <summary>
        /// Indicates that the work order type has not been initialized.
        /// </summary>
        Undefined = -1
    }

    /// <summary>
    /// Represents the SPMPLM client domain.
    /// </summary>
    public enum Domain
    {
        /// <summary>
        /// Represents Domain.None
        /// </summary>
        None = -1,
        /// <summary>
        /// Represents Domain.LH
        /// </summary>
        LHDomain,
        /// <summary>
        /// Represents Domain.SR
        /// </summary>
        SRDomain,
        /// <summary>
        /// Represents Domain.WH
        /// </summary>
        WHDomain,
        /// <summary>
        /// Represents Domain.PH
        /// </summary>
        PHDomain,
        /// <summary>
        /// Represents Domain.CD
        /// </summary>
        CDDomain,
        /// <summary>
        /// Represents Domain.System
        /// </summary>
        SystemDomain
    }
}

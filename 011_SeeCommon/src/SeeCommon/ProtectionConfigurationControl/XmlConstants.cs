namespace SeeCommon.ProtectionConfigurationControl
{
    /// <summary>
    /// XML文件解析了常量
    /// </summary>
    internal class XmlConstants
    {
		/// <summary>
		/// 注册
		/// </summary>
        public const string RootNode = "ELVOTOR_PROTECTION_PARAMETERS";

		/// <summary>
		/// 版本
		/// </summary>
        public const string XSDVersion = "XSDVersion";

		/// <summary>
		/// 常规
		/// </summary>
		public const string General = "GENERAL";

		/// <summary>
		/// 合并编码
		/// </summary>
		public const string MergeLicense = "MERGE_LICENSE";

		/// <summary>
		/// HASP 本地
		/// </summary>
		public const string HaspLocalUse = "HASP_LOCAL_USE";

		/// <summary>
		///  HASP 网络
		/// </summary>
		public const string HaspNetworkUse = "HASP_NETWORK_USE";

		/// <summary>
		/// FLEX 本地
		/// </summary>
		public const string FlexLocalUse = "FLEX_LOCAL_USE";

		/// <summary>
		/// FLEX 本地文件
		/// </summary>
		public const string FlexLocalFile = "FLEX_LOCAL_FILE";

		/// <summary>
		/// FLEX 网络
		/// </summary>
		public const string FlexNetworkUse = "FLEX_NETWORK_USE";

		/// <summary>
		/// FLEX 网络 服务
		/// </summary>
		public const string FlexNetworkServer = "FLEX_NETWORK_SERVER";
		/// <summary>
		/// Group name used with the FLEX network server setting. XML names are case-sensitive, so
		/// this text must match the settings file exactly; renaming it stops existing files from
		/// being read.
		/// </summary>
		public const string FlexNetworkGroupName = "FLEX_NETWORK_GROUP_NAME";

		/// <summary>
		/// SOFT 本地
		/// </summary>
		public const string SoftLocalUse = "SOFT_LOCAL_USE";

		/// <summary>
		/// SOFT 本地 设置
		/// </summary>
		public const string SoftLocalSettings = "SOFT_LOCAL_SETTINGS";

		/// <summary>
		///  SOFT 网络
		/// </summary>
		public const string SoftInternetUse = "SOFT_INTERNET_USE";

		/// <summary>
		///  SOFT 网络 设置
		/// </summary>
		public const string SoftInternetSettings = "SOFT_INTERNET_SETTINGS";
        /// <summary>
        /// This name is mixed case, unlike most node names here. Keep it exactly as written,
        /// because matching is case-sensitive.
        /// </summary>
        public const string PCLicenseCode = "PCLicenseCode";
        /// <summary>
        /// Lower-case marker text, kept separate from the upper-case node names above.
        /// </summary>
        public const string DefaultXml = "default";

		/// <summary>
		/// 许可
		/// </summary>
        public const string License = "LICENSE";

		/// <summary>
		/// 状态
		/// </summary>

        public const string Status = "STATUS";

		/// <summary>
		/// 软件
		/// </summary>
		public const string Software = "SOFTWARE";

		/// <summary>
		///  语言
		/// </summary>
		public const string Lang = "LANG";

		/// <summary>
		/// ID
		/// </summary>
		public const string ID = "ID";

		/// <summary>
		///  名称
		/// </summary>
		public const string Name = "NAME";

		/// <summary>
		///  有效期 年
		/// </summary>

		public const string EDateY = "EXPIRE_DATE_Y";

		/// <summary>
		/// 有效期 月
		/// </summary>

        public const string EDateM = "EXPIRE_DATE_M";

		/// <summary>
		/// 有效期 日
		/// </summary>
		public const string EDateD = "EXPIRE_DATE_D";

		/// <summary>
		/// 服务器间隔时间
		/// </summary>
        public const string ServerIntervalTime = "SERVER_INTERVAL_TIME";
        /// <summary>
        /// Default value paired with SERVER_INTERVAL_TIME. The key is a string but the default is
        /// an int, so any text read for this key has to be parsed to compare or replace it.
        /// </summary>
        public const int ServerIntervalTimeDefaultValue = 60;

		/// <summary>
		/// 网络超时时间
		/// </summary>
		public const string NetworkTimeout = "NETWORKTIMEOUT";
        /// <summary>
        /// Default value paired with NETWORKTIMEOUT. Note that this key has no underscore, unlike
        /// the other multi-word names, so it must not be normalised.
        /// </summary>
        public const int NetworkTimeoutDefaultValue = 75;
    }
}

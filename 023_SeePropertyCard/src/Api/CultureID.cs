/*
 * Wraps a culture as a value type whose identity is its LCID alone, keeping a `CultureInfo` that
 * is either supplied at construction or resolved on first use. Sixteen fixed cultures form the
 * presentation set, held in hash sets keyed by `CultureID`, LCID and `CultureInfo` for fast
 * lookup. Cultures outside the set can be mapped to en-GB through `AsPresentationCulture` or
 * rejected through `ThrowIfNotPresentationCulture`. Equality and hashing use only the LCID, so an
 * instance built from a name equals one built from the same culture's LCID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
namespace SeePropertyCard.Api
{
	[DebuggerDisplay("{SerializableName}-{LCID} : {DisplayName}")]
	public struct CultureID
	{
		public static readonly CultureID bg_BG = new CultureID(CultureInfo.GetCultureInfo("bg-BG"));
		public static readonly CultureID cs_CZ = new CultureID(CultureInfo.GetCultureInfo("cs-CZ"));
		public static readonly CultureID da_DK = new CultureID(CultureInfo.GetCultureInfo("da-DK"));
		public static readonly CultureID de_DE = new CultureID(CultureInfo.GetCultureInfo("de-DE"));
		public static readonly CultureID el_GR = new CultureID(CultureInfo.GetCultureInfo("el-GR"));
		public static readonly CultureID en_GB = new CultureID(CultureInfo.GetCultureInfo("en-GB"));
		public static readonly CultureID es_ES = new CultureID(CultureInfo.GetCultureInfo("es-ES"));
		public static readonly CultureID fr_FR = new CultureID(CultureInfo.GetCultureInfo("fr-FR"));
		public static readonly CultureID it_IT = new CultureID(CultureInfo.GetCultureInfo("it-IT"));
		public static readonly CultureID nl_NL = new CultureID(CultureInfo.GetCultureInfo("nl-NL"));
		public static readonly CultureID pl_PL = new CultureID(CultureInfo.GetCultureInfo("pl-PL"));
		public static readonly CultureID pt_PT = new CultureID(CultureInfo.GetCultureInfo("pt-PT"));
		public static readonly CultureID ro_RO = new CultureID(CultureInfo.GetCultureInfo("ro-RO"));
		public static readonly CultureID ru_RU = new CultureID(CultureInfo.GetCultureInfo("ru-RU"));
		public static readonly CultureID tr_TR = new CultureID(CultureInfo.GetCultureInfo("tr-TR"));
		public static readonly CultureID zh_CN = new CultureID(CultureInfo.GetCultureInfo("zh-CN"));
		/// <summary>
		/// Static initializers run in textual order, so `Default` must come after `en_GB`; placed
		/// earlier it would copy a zeroed struct with LCID 0.
		/// </summary>
		public static readonly CultureID Default = en_GB;
		/// <summary>
		/// This array must be declared after the culture fields it lists and before the three sets
		/// below, which read it during static initialization.
		/// </summary>
		static readonly CultureID[] AvailableCultures = new CultureID[]
		{
			en_GB,
			de_DE,
			es_ES,
			fr_FR,
			it_IT,
			pl_PL,
			ru_RU,
			zh_CN,
			nl_NL,
			da_DK,
			tr_TR,
			bg_BG,
			cs_CZ,
			el_GR,
			pt_PT,
			ro_RO
		};
		static readonly HashSet<CultureID> _PresentationCultures = new HashSet<CultureID>(AvailableCultures);
		/// <summary>
		/// Every presentation check goes through this LCID set, so a culture counts as supported
		/// only by LCID. Two culture names that share an LCID would both pass.
		/// </summary>
		static readonly HashSet<int> _PresentationCulturesByLCID = new HashSet<int>(AvailableCultures.Select(x => x.LCID));
		static readonly HashSet<CultureInfo> _PresentationCultureInfos = new HashSet<CultureInfo>(AvailableCultures.Select(x => x.CultureInfo));
		public static IEnumerable<CultureInfo> PresentationCultureInfos { get { return _PresentationCultureInfos; } }
		public static IEnumerable<CultureID> PresentationCultures { get { return _PresentationCultures; } }
		public static bool IsPresentationCultureSupported(string name)
		{
			// `CultureInfo.GetCultureInfo` throws `CultureNotFoundException` for an unknown name
			// rather than letting this return false.
			return IsPresentationCultureSupported(CultureInfo.GetCultureInfo(name));
		}
		public static bool IsPresentationCultureSupported(int lcid)
		{
			return _PresentationCulturesByLCID.Contains(lcid);
		}
		public static bool IsPresentationCultureSupported(CultureInfo ci)
		{
			return _PresentationCulturesByLCID.Contains(ci.LCID);
		}
		internal void ThrowIfNotPresentationCulture()
		{
			if(!IsPresentationCulture)
				throw new NotSupportedException(string.Format("Culture {0} is not supported as presentation language", SerializableName));
		}
		int _LCID;
		/// <summary>
		/// Null for instances built from an LCID until the `CultureInfo` getter fills it. Since
		/// this is a struct, the cached value is stored only in the variable the getter ran on, and
		/// copies made earlier still resolve again.
		/// </summary>
		CultureInfo _CacheCultureInfo;
		public int LCID
		{
			get { return _LCID; }
		}
		public CultureInfo CultureInfo
		{
			get
			{
				if(_CacheCultureInfo == null)
					_CacheCultureInfo = CultureInfo.GetCultureInfo(LCID);
				return _CacheCultureInfo;
			}
		}
		public bool IsPresentationCulture
		{
			get
			{
				return _PresentationCulturesByLCID.Contains(LCID);
			}
		}
		public string DisplayName
		{
			get { return CultureInfo.DisplayName; }
		}
		public string SerializableName
		{
			get { return CultureInfo.Name; }
		}
		/// <summary>
		/// Example: a `CultureID` for ja-JP is not in the list, so this returns `Default` (en-GB);
		/// de-DE returns itself.
		/// </summary>
		public CultureID AsPresentationCulture
		{
			get
			{
				if(IsPresentationCulture)
					return this;
				return Default;
			}
		}
		/// <summary>
		/// Only the LCID is compared; the cached `CultureInfo` plays no part, so cached and
		/// uncached copies of the same culture are equal.
		/// </summary>
		public static bool operator ==(CultureID lhs, CultureID rhs)
		{
			return lhs.LCID == rhs.LCID;
		}
		public static bool operator !=(CultureID lhs, CultureID rhs)
		{
			return lhs.LCID != rhs.LCID;
		}
		/// <summary>
		/// Returning the LCID keeps hashing consistent with `==`, which the
		/// `HashSet&lt;CultureID&gt;` of presentation cultures relies on.
		/// </summary>
		public override int GetHashCode()
		{
			return LCID;
		}
		public override bool Equals(object other)
		{
			return other is CultureID && this == (CultureID)other;
		}
		public override string ToString()
		{
			return SerializableName;
		}
		/// <summary>
		/// The LCID is not validated here; an invalid one fails only when `CultureInfo`,
		/// `DisplayName` or `SerializableName` is first read.
		/// </summary>
		public CultureID(int lcid)
		{
			_LCID = lcid;
			_CacheCultureInfo = null;
		}
		/// <summary>
		/// Resolves the name immediately, so an unrecognized culture name throws here, and the
		/// resolved info doubles as the cache.
		/// </summary>
		public CultureID(string name)
		{
			var info = CultureInfo.GetCultureInfo(name);
			_LCID = info.LCID;
			_CacheCultureInfo = info;
		}
		internal CultureID(CultureInfo info)
		{
			_LCID = info.LCID;
			_CacheCultureInfo = info;
		}
	}
}

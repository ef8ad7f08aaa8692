/*
 * Collects protection-key details and licenses for display in two grids. The constructor pre-fills
 * the general grid with empty rows labelled by localized strings, and each Set method later finds
 * its row by comparing the row Name with the current resource text and fills in the value. License
 * rows are appended one at a time, with a background colour chosen from how close the expiry date
 * is to now. The visibility properties are computed on read from the ShowMessage and
 * ShowErrorMessage flags.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using SeeCommon.Properties;

namespace SeeCommon.Data
{
    public class TProtectionInfo
    {
        public TProtectionInfo()
        {
            LicensesGridValues = new ObservableCollection<TStencilInfoElem>();
            // The view wraps the live collection, so license rows added later appear through it.
            LicensesInfoList = new ListCollectionView(LicensesGridValues);

            GeneralGridValues = new ObservableCollection<TSystemInfoElement>();
            GeneralGridValues.Add(new TSystemInfoElement(Resources.Protection_Cat_General, Resources.Protection_KeyDate, ""));
            GeneralGridValues.Add(new TSystemInfoElement(Resources.Protection_Cat_General, Resources.Protection_ProgMthd, ""));
            GeneralGridValues.Add(new TSystemInfoElement(Resources.Protection_Cat_General, Resources.Protection_KeyType, ""));
            GeneralGridValues.Add(new TSystemInfoElement(Resources.Protection_Cat_General, Resources.Protection_KeyNumber, ""));
            GeneralGridValues.Add(new TSystemInfoElement(Resources.Protection_Cat_General, Resources.Protection_Language, ""));
            GeneralGridValues.Add(new TSystemInfoElement(Resources.Protection_Cat_General, Resources.Protection_AppName, ""));
            GeneralGridValues.Add(new TSystemInfoElement(Resources.Protection_Cat_General, Resources.Protection_GroupOfProd, ""));
            GeneralGridValues.Add(new TSystemInfoElement(Resources.Protection_Cat_General, Resources.Protection_VerOfProgKey, ""));
            GeneralGridValues.Add(new TSystemInfoElement(Resources.Protection_Cat_General, Resources.Protection_VerDriverOfProt, ""));
            GeneralInfoList = new ListCollectionView(GeneralGridValues);
            // Clears the current item so that no row starts out selected.
            GeneralInfoList.MoveCurrentTo(null);

            IsVisible = Visibility.Visible;
            ShowErrorMessage = false;
            ShowMessage = false;
            MessageLine1 = string.Empty;
            MessageLine2 = string.Empty;
        }

        public Visibility IsVisible { get; set; }

        public bool ShowErrorMessage { get; set; }

        public bool ShowMessage { get; set; }

        public string MessageLine1 { get; set; }

        public string MessageLine2 { get; set; }

        public Visibility GridVisibility
        {
            get { return ShowMessage ? Visibility.Collapsed : Visibility.Visible; }
        }

        public Visibility MessageVisibility
        {
            get { return ShowMessage ? Visibility.Visible : Visibility.Collapsed; }
        }

        public Visibility ProtectionVisibility
        {
            get { return ShowErrorMessage ? Visibility.Collapsed : Visibility.Visible; }
        }

        public Visibility ProtectionErrorVisibility
        {
            get { return ShowErrorMessage ? Visibility.Visible : Visibility.Collapsed; }
        }

        public void SetProtectionKeyDate(DateTime A_Date)
        {
            // If no row has this label, because the culture changed or the row was removed, the
            // call does nothing.
            TSystemInfoElement element = GeneralGridValues.FirstOrDefault(x => x.Name == Resources.Protection_KeyDate);
            if (element != null)
            {
                element.Value = A_Date.ToShortDateString();
            }
        }

        public void SetProtectionProgrammingMethod(string A_strProgMthd)
        {
            TSystemInfoElement element = GeneralGridValues.FirstOrDefault(x => x.Name == Resources.Protection_ProgMthd);
            if (element != null)
            {
                element.Value = A_strProgMthd;
            }
        }

        public void SetProtectionKeType(string A_strProtKeyType)
        {
            TSystemInfoElement element = GeneralGridValues.FirstOrDefault(x => x.Name == Resources.Protection_KeyType);
            if (element != null)
            {
                element.Value = A_strProtKeyType;
            }
        }

        public void SetProtectionKeyNumber(string A_strKeyNumber, string A_strKeyNumberDec)
        {
            TSystemInfoElement element = GeneralGridValues.FirstOrDefault(x => x.Name == Resources.Protection_KeyNumber);
            if (element == null)
            {
                return;
            }

            // An empty decimal form gives the plain number. Otherwise, with a label "dec", "1F"
            // and "31" give "1F (dec 31)".
            if (A_strKeyNumberDec == "")
            {
                element.Value = A_strKeyNumber;
            }
            else
            {
                element.Value = A_strKeyNumber + " (" + Resources.Protection_KeyNumberDecimal + " " + A_strKeyNumberDec + ")";
            }
        }

        public void SetProtectionLanguage(string A_strLanguage)
        {
            TSystemInfoElement element = GeneralGridValues.FirstOrDefault(x => x.Name == Resources.Protection_Language);
            if (element != null)
            {
                element.Value = A_strLanguage;
            }
        }

        public void SetProtectionApplicationName(string A_strAppName)
        {
            TSystemInfoElement element = GeneralGridValues.FirstOrDefault(x => x.Name == Resources.Protection_AppName);
            if (element == null)
            {
                return;
            }

            // An empty name removes the row entirely, so later calls find nothing. A null name
            // throws on Length.
            if (A_strAppName.Length > 0)
            {
                element.Value = A_strAppName;
            }
            else
            {
                GeneralGridValues.Remove(element);
            }
        }

        public void SetProtectionGroupOfProduct(string A_strGroupOfProd)
        {
            TSystemInfoElement element = GeneralGridValues.FirstOrDefault(x => x.Name == Resources.Protection_GroupOfProd);
            if (element != null)
            {
                element.Value = A_strGroupOfProd;
            }
        }

        public void SetVersionOfProrammedKey(string A_strProgKeyVer)
        {
            TSystemInfoElement element = GeneralGridValues.FirstOrDefault(x => x.Name == Resources.Protection_VerOfProgKey);
            if (element != null)
            {
                element.Value = A_strProgKeyVer;
            }
        }

        public void SetVersionOfProtectionDriver(string A_strProtDriverVersion)
        {
            TSystemInfoElement element = GeneralGridValues.FirstOrDefault(x => x.Name == Resources.Protection_VerDriverOfProt);
            if (element != null)
            {
                element.Value = A_strProtDriverVersion;
            }
        }

        public void AddLicenseDetailsPermanent(string A_strLicenseName, string A_strLicenseLevel)
        {
            LicensesGridValues.Add(new TStencilInfoElem(Resources.Protection_Cat_Licenses, A_strLicenseName, A_strLicenseLevel, Resources.Protection_Permanent, new SolidColorBrush(Colors.White)));
        }

        public void AddLicenseDetails(string A_strLicenseName, string A_strLicenseLevel, int A_nYear, int A_nMonth, int A_nDay)
        {
            // Day 0 means the last day of the month; for example, year 2024 and month 2 become the
            // 29th. Out-of-range months or days make DateTime throw ArgumentOutOfRangeException.
            if (A_nDay == 0)
            {
                A_nDay = DateTime.DaysInMonth(A_nYear, A_nMonth);
            }

            // The time 23:59:59 keeps the license valid through its whole last day.
            DateTime expiry = new DateTime(A_nYear, A_nMonth, A_nDay, 23, 59, 59);

            Brush background;
            // Expired licenses get red, those within the warning window get orange, and the rest
            // get white.
            switch (CheckStatus(expiry))
            {
                case ELicenseStatus.eExpired:
                    background = new SolidColorBrush(Color.FromRgb(250, 0, 0));
                    break;
                case ELicenseStatus.eAlmostExpired:
                    background = new SolidColorBrush(Color.FromRgb(250, 199, 97));
                    break;
                default:
                    background = new SolidColorBrush(Colors.White);
                    break;
            }

            LicensesGridValues.Add(new TStencilInfoElem(Resources.Protection_Cat_Licenses, A_strLicenseName, A_strLicenseLevel, expiry.ToShortDateString(), background));
        }

        private ELicenseStatus CheckStatus(DateTime A_dt)
        {
            DateTime now = DateTime.Now;
            if (A_dt < now)
            {
                return ELicenseStatus.eExpired;
            }

            // The warning window is as many days as the expiry month has. An expiry of 30 April at
            // 23:59:59 minus 30 days starts the warning on 31 March at 23:59:59.
            TimeSpan warningPeriod = new TimeSpan(DateTime.DaysInMonth(A_dt.Year, A_dt.Month), 0, 0, 0);
            if (A_dt - warningPeriod < DateTime.Now)
            {
                return ELicenseStatus.eAlmostExpired;
            }

            return ELicenseStatus.eOK;
        }

        public ObservableCollection<TSystemInfoElement> GeneralGridValues { get; set; }

        public ObservableCollection<TStencilInfoElem> LicensesGridValues { get; set; }

        public ListCollectionView LicensesInfoList { get; set; }

        public ListCollectionView GeneralInfoList { get; set; }

        /// <summary>
        /// Used only inside CheckStatus; the numeric values play no part in the colour choice.
        /// </summary>
        private enum ELicenseStatus
        {
            eOK = 0,
            eAlmostExpired = 1,
            eExpired = 2,
        }
    }

    /// <summary>
    /// One license grid row: Value1 holds the level, and Value2 holds the expiry date text or the
    /// permanent label.
    /// </summary>
    public class TStencilInfoElem
    {
        public TStencilInfoElem(string A_Group, string A_Name, string A_Value1, string A_Value2, Brush A_BackG)
        {
            Group = A_Group;
            Name = A_Name;
            Value1 = A_Value1;
            Value2 = A_Value2;
            Background = A_BackG;
        }

        public string Group { get; set; }

        public string Name { get; set; }

        public string Value1 { get; set; }

        public string Value2 { get; set; }

        public Brush Background { get; set; }
    }
}

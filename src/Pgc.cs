using System;
using System.IO;
using System.Reflection;

namespace WFServiceManager
{
    /// <summary>
    /// Reads descriptive attributes of the entry assembly. Each getter caches its result in a
    /// static field. If the entry assembly is null or the attribute is absent, the value from an
    /// earlier call, or the initial empty string, is returned. Null attribute text becomes an empty
    /// string, so no getter returns null.
    /// </summary>
    internal class Pgc
    {
        /// <summary>
        /// These hold the last values read and start empty, so a getter returns an empty string
        /// until an attribute is found.
        /// </summary>
        private static string _companyName = string.Empty;
        private static string _productVersion = string.Empty;
        private static string _productName = string.Empty;
        private static string _copyRightsDetail = string.Empty;
        private static string _productTitle = string.Empty;
        private static string _productDescription = string.Empty;

        /// <summary>
        /// This is the directory of the entry executable, worked out from its CodeBase URI rather
        /// than from its location.
        /// </summary>
        public static string StrExeDir
        {
            get
            {
                string strExeDir;
                // CodeBase is a file URI. Taking its directory leaves a "file:\" prefix in front
                // of the path, and this step strips it off.
                strExeDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().GetName().CodeBase)?.Replace(@"file:\", "");
                // A drive path such as C:\Tools has ':' as its second character. Any other result
                // is treated as a network share and given the "\\" prefix. GetDirectoryName
                // returns null for a root, so the check is needed.
                if (strExeDir != null && strExeDir.Substring(1, 1) != @":")
                {
                    strExeDir = @"\\" + strExeDir;
                }
                return strExeDir;
            }
        }

        public static string CompanyName
        {
            get
            {
                Assembly assembly;
                assembly = Assembly.GetEntryAssembly();
                if (assembly != null)
                {
                    //Get all Company attributes on this assembly
                    object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                    //If there aren't any Company attributes, return an empty string
                    if (attributes.Length != 0)
                    {
                        //There is a Company attribute, so set the _companyName field
                        //and return that value
                        _companyName = ((AssemblyCompanyAttribute)attributes[0]).Company;
                    }

                    //If we didn't get anything, return an empty string
                    if (String.IsNullOrEmpty(_companyName))
                        _companyName = String.Empty;
                }
                //Return the value of the string
                return _companyName;
            }
        }

        /// <summary>
        /// This shows the file version attribute, not the assembly version. The inherit flag is
        /// ignored for assembly attributes, so passing true works the same as the false used by the
        /// other getters.
        /// </summary>
        public static string ProductVersion
        {
            get
            {
                Assembly assembly;
                //Get the entry assembly
                assembly = Assembly.GetEntryAssembly();
                if (assembly != null)
                {
                    //Get all FileVersion attributes on this assembly
                    object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
                    //If there aren't any FileVersion attributes, return an empty string
                    if (attributes.Length != 0)
                    {
                        //There is a version attribute, so set the _productVersion field
                        //and return that value
                        _productVersion = ((AssemblyFileVersionAttribute)attributes[0]).Version;
                    }

                    //If we didn't get anything, return an empty string
                    if (String.IsNullOrEmpty(_productVersion))
                        _productVersion = String.Empty;
                }
                //Return the value of the string
                return _productVersion;
            }
        }

        public static string ProductName
        {
            get
            {
                Assembly assembly;
                //Get the entry assembly
                assembly = Assembly.GetEntryAssembly();
                if (assembly != null)
                {
                    //Get all Product attributes on this assembly
                    object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                    //If there aren't any Product attributes, return an empty string
                    if (attributes.Length != 0)
                    {
                        //There is a Product attribute, so set the _productName field
                        //and return that value
                        _productName = ((AssemblyProductAttribute)attributes[0]).Product;
                    }

                    //If we didn't get anything, return an empty string
                    if (String.IsNullOrEmpty(_productName))
                        _productName = String.Empty;
                }
                //Return the value of the string
                return _productName;
            }
        }

        public static string CopyRightsDetail
        {
            get
            {
                Assembly assembly;
                //Get the entry assembly
                assembly = Assembly.GetEntryAssembly();
                if (assembly != null)
                {
                    //Get all Copyright attributes on this assembly
                    object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                    //If there aren't any Copyright attributes, return an empty string
                    if (attributes.Length != 0)
                    {
                        //There is a Copyright attribute, so set the _copyRightsDetail field
                        //and return that value
                        _copyRightsDetail = ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
                    }

                    //If we didn't get anything, return an empty string
                    if (String.IsNullOrEmpty(_copyRightsDetail))
                        _copyRightsDetail = String.Empty;
                }
                return _copyRightsDetail;
            }
        }

        public static string ProductTitle
        {
            get
            {
                Assembly assembly;
                //Get the entry assembly
                assembly = Assembly.GetEntryAssembly();
                if (assembly != null)
                {
                    //Get all Title attributes on this assembly
                    object[] attributes = assembly.GetCustomAttributes(
                       typeof(AssemblyTitleAttribute), false);

                    //If there aren't any Title attributes, return an empty string
                    if (attributes.Length != 0)
                    {
                        //There is a title attribute, so set the _productTitle field
                        //and return that value
                        _productTitle = ((AssemblyTitleAttribute)attributes[0]).Title;
                    }

                    //If we didn't get anything, return an empty string
                    if (String.IsNullOrEmpty(_productTitle))
                        _productTitle = String.Empty;
                }
                return _productTitle;

            }
        }

        public static string ProductDescription
        {
            get
            {
                Assembly assembly;
                //Get the entry assembly
                assembly = Assembly.GetEntryAssembly();
                if (assembly != null)
                {
                    //Get all Description attributes on this assembly
                    object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                    //If there aren't any Description attributes, return an empty string
                    if (attributes.Length != 0)
                    {
                        //There is a Description attribute, so set the _productDescription field
                        //and return that value
                        _productDescription = ((AssemblyDescriptionAttribute)attributes[0]).Description;
                    }

                    //If we didn't get anything, return an empty string
                    if (String.IsNullOrEmpty(_productDescription))
                        _productDescription = String.Empty;
                }
                return _productDescription;
            }
        }
    }
}

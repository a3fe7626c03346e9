using System.Reflection;

namespace BelneLia.TorroRex
{
    class AfamCommonAssemblyInfo
    {
        public const string CompanyName = "Northwind Process Software, Inc.";
        public const string LegalTrademark = "BelneLia is a registered trademark of Northwind Process Software, Inc.";
        public const string LegalCopyright = "Copyright © " + AssemblyCopyrightTo_string + " Northwind Process Software, Inc.";
        public const string ProductName = "Northwind Assay Management";
        public const string AssemblyVersion = "7.0.0.389";
        public const string FileNumberVersion = "7.0.0.389";
        public const string ixreRioVersion = "V12"; 
    
              
         public const string AssemblyName = "";    //for the assembly name
        public const string AssemblyTitle = "";
        public const string AssemblyDescription = "";

        public const string AssemblyProductWithVersion = "Northwind Assay Management V12";

        public const short AssemblyCopyrightFrom = 2013;//version released year
        public const short AssemblyCopyrightTo = 2020;
        public const string AssemblyCopyrightFrom_string = "2013";
        public const string AssemblyCopyrightTo_string = "2020";
    }
}

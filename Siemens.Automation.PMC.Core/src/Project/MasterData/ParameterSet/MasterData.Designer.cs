namespace Siemens.Automation.PMC.Core.Project.MasterData.ParameterSet
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class MasterData
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal MasterData()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Siemens.Automation.PMC.Core.Project.MasterData.ParameterSet.MasterData", typeof(MasterData).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string CockpitProperties_Text => ResourceManager.GetString("CockpitProperties_Text", resourceCulture);
        public static string Description_Description => ResourceManager.GetString("Description_Description", resourceCulture);
        public static string Description_Text => ResourceManager.GetString("Description_Text", resourceCulture);
        public static string Examiner_Address_City_Text => ResourceManager.GetString("Examiner/Address/City_Text", resourceCulture);
        public static string Examiner_Address_Country_Text => ResourceManager.GetString("Examiner/Address/Country_Text", resourceCulture);
        public static string Examiner_Address_Street_Text => ResourceManager.GetString("Examiner/Address/Street_Text", resourceCulture);
        public static string Examiner_Address_Text => ResourceManager.GetString("Examiner/Address_Text", resourceCulture);
        public static string Examiner_Company_Text => ResourceManager.GetString("Examiner/Company_Text", resourceCulture);
        public static string Examiner_Email_Text => ResourceManager.GetString("Examiner/Email_Text", resourceCulture);
        public static string Examiner_Name_Text => ResourceManager.GetString("Examiner/Name_Text", resourceCulture);
        public static string Examiner_Phone_Text => ResourceManager.GetString("Examiner/Phone_Text", resourceCulture);
        public static string Examiner_Text => ResourceManager.GetString("Examiner_Text", resourceCulture);
        public static string File_Description => ResourceManager.GetString("File_Description", resourceCulture);
        public static string File_Text => ResourceManager.GetString("File_Text", resourceCulture);
        public static string General_Text => ResourceManager.GetString("General_Text", resourceCulture);
        public static string Inspection_Date_Description => ResourceManager.GetString("Inspection/Date_Description", resourceCulture);
        public static string Inspection_Date_Text => ResourceManager.GetString("Inspection/Date_Text", resourceCulture);
        public static string Inspection_Location_Description => ResourceManager.GetString("Inspection/Location_Description", resourceCulture);
        public static string Inspection_Location_Text => ResourceManager.GetString("Inspection/Location_Text", resourceCulture);
        public static string Inspection_Occasion_Description => ResourceManager.GetString("Inspection/Occasion_Description", resourceCulture);
        public static string Inspection_Occasion_Text => ResourceManager.GetString("Inspection/Occasion_Text", resourceCulture);
        public static string Inspection_Result_Description => ResourceManager.GetString("Inspection/Result_Description", resourceCulture);
        public static string Inspection_Result_Text => ResourceManager.GetString("Inspection/Result_Text", resourceCulture);
        public static string Inspection_Text => ResourceManager.GetString("Inspection_Text", resourceCulture);
        public static string Inspection_Time_Description => ResourceManager.GetString("Inspection/Time_Description", resourceCulture);
        public static string Inspection_Time_Text => ResourceManager.GetString("Inspection/Time_Text", resourceCulture);
        public static string Name_Description => ResourceManager.GetString("Name_Description", resourceCulture);
        public static string Name_Text => ResourceManager.GetString("Name_Text", resourceCulture);
        public static string Planner_Address_City_Description => ResourceManager.GetString("Planner/Address/City_Description", resourceCulture);
        public static string Planner_Address_City_Text => ResourceManager.GetString("Planner/Address/City_Text", resourceCulture);
        public static string Planner_Address_Country_Description => ResourceManager.GetString("Planner/Address/Country_Description", resourceCulture);
        public static string Planner_Address_Country_Text => ResourceManager.GetString("Planner/Address/Country_Text", resourceCulture);
        public static string Planner_Address_Description => ResourceManager.GetString("Planner/Address_Description", resourceCulture);
        public static string Planner_Address_Street_Description => ResourceManager.GetString("Planner/Address/Street_Description", resourceCulture);
        public static string Planner_Address_Street_Text => ResourceManager.GetString("Planner/Address/Street_Text", resourceCulture);
        public static string Planner_Address_Text => ResourceManager.GetString("Planner/Address_Text", resourceCulture);
        public static string Planner_Company_Description => ResourceManager.GetString("Planner/Company_Description", resourceCulture);
        public static string Planner_Company_Text => ResourceManager.GetString("Planner/Company_Text", resourceCulture);
        public static string Planner_Description => ResourceManager.GetString("Planner_Description", resourceCulture);
        public static string Planner_Email_Description => ResourceManager.GetString("Planner/Email_Description", resourceCulture);
        public static string Planner_Email_Text => ResourceManager.GetString("Planner/Email_Text", resourceCulture);
        public static string Planner_Name_Text => ResourceManager.GetString("Planner/Name_Text", resourceCulture);
        public static string Planner_Phone_Description => ResourceManager.GetString("Planner/Phone_Description", resourceCulture);
        public static string Planner_Phone_Text => ResourceManager.GetString("Planner/Phone_Text", resourceCulture);
        public static string Planner_Text => ResourceManager.GetString("Planner_Text", resourceCulture);
        public static string PropertyDisplay_Text => ResourceManager.GetString("PropertyDisplay_Text", resourceCulture);
        public static string Raiser_Address_City_Description => ResourceManager.GetString("Raiser/Address/City_Description", resourceCulture);
        public static string Raiser_Address_City_Text => ResourceManager.GetString("Raiser/Address/City_Text", resourceCulture);
        public static string Raiser_Address_Country_Description => ResourceManager.GetString("Raiser/Address/Country_Description", resourceCulture);
        public static string Raiser_Address_Country_Text => ResourceManager.GetString("Raiser/Address/Country_Text", resourceCulture);
        public static string Raiser_Address_Description => ResourceManager.GetString("Raiser/Address_Description", resourceCulture);
        public static string Raiser_Address_Street_Description => ResourceManager.GetString("Raiser/Address/Street_Description", resourceCulture);
        public static string Raiser_Address_Street_Text => ResourceManager.GetString("Raiser/Address/Street_Text", resourceCulture);
        public static string Raiser_Address_Text => ResourceManager.GetString("Raiser/Address_Text", resourceCulture);
        public static string Raiser_Company_Text => ResourceManager.GetString("Raiser/Company_Text", resourceCulture);
        public static string Raiser_Description => ResourceManager.GetString("Raiser_Description", resourceCulture);
        public static string Raiser_Email_Description => ResourceManager.GetString("Raiser/Email_Description", resourceCulture);
        public static string Raiser_Email_Text => ResourceManager.GetString("Raiser/Email_Text", resourceCulture);
        public static string Raiser_Name_Description => ResourceManager.GetString("Raiser/Name_Description", resourceCulture);
        public static string Raiser_Name_Text => ResourceManager.GetString("Raiser/Name_Text", resourceCulture);
        public static string Raiser_Phone_Description => ResourceManager.GetString("Raiser/Phone_Description", resourceCulture);
        public static string Raiser_Phone_Text => ResourceManager.GetString("Raiser/Phone_Text", resourceCulture);
        public static string Raiser_Text => ResourceManager.GetString("Raiser_Text", resourceCulture);
        public static string User_Address_City_Description => ResourceManager.GetString("User/Address/City_Description", resourceCulture);
        public static string User_Address_City_Text => ResourceManager.GetString("User/Address/City_Text", resourceCulture);
        public static string User_Address_Country_Description => ResourceManager.GetString("User/Address/Country_Description", resourceCulture);
        public static string User_Address_Country_Text => ResourceManager.GetString("User/Address/Country_Text", resourceCulture);
        public static string User_Address_Description => ResourceManager.GetString("User/Address_Description", resourceCulture);
        public static string User_Address_Street_Description => ResourceManager.GetString("User/Address/Street_Description", resourceCulture);
        public static string User_Address_Street_Text => ResourceManager.GetString("User/Address/Street_Text", resourceCulture);
        public static string User_Address_Text => ResourceManager.GetString("User/Address_Text", resourceCulture);
        public static string User_Company_Description => ResourceManager.GetString("User/Company_Description", resourceCulture);
        public static string User_Company_Text => ResourceManager.GetString("User/Company_Text", resourceCulture);
        public static string User_Description => ResourceManager.GetString("User_Description", resourceCulture);
        public static string User_Email_Description => ResourceManager.GetString("User/Email_Description", resourceCulture);
        public static string User_Email_Text => ResourceManager.GetString("User/Email_Text", resourceCulture);
        public static string User_Name_Description => ResourceManager.GetString("User/Name_Description", resourceCulture);
        public static string User_Name_Text => ResourceManager.GetString("User/Name_Text", resourceCulture);
        public static string User_Phone_Description => ResourceManager.GetString("User/Phone_Description", resourceCulture);
        public static string User_Phone_Text => ResourceManager.GetString("User/Phone_Text", resourceCulture);
        public static string User_Text => ResourceManager.GetString("User_Text", resourceCulture);
        public static string Version_Description => ResourceManager.GetString("Version_Description", resourceCulture);
        public static string Version_Text => ResourceManager.GetString("Version_Text", resourceCulture);
    }
}

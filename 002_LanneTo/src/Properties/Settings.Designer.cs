namespace LanneTo.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)System.Configuration.SettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("55000")]
        public double Length
        {
            get { return (double)this["Length"]; }
            set { this["Length"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("9250")]
        public double Beam
        {
            get { return (double)this["Beam"]; }
            set { this["Beam"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("5500")]
        public double Height
        {
            get { return (double)this["Height"]; }
            set { this["Height"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("2170")]
        public double Draught
        {
            get { return (double)this["Draught"]; }
            set { this["Draught"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("3500")]
        public double RefLineHeight
        {
            get { return (double)this["RefLineHeight"]; }
            set { this["RefLineHeight"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("1000")]
        public double Padding
        {
            get { return (double)this["Padding"]; }
            set { this["Padding"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("750")]
        public double FrameSpacing
        {
            get { return (double)this["FrameSpacing"]; }
            set { this["FrameSpacing"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Frames")]
        public string Diagram
        {
            get { return (string)this["Diagram"]; }
            set { this["Diagram"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("1/25")]
        public string Scale
        {
            get { return (string)this["Scale"]; }
            set { this["Scale"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("True")]
        public bool drawDraught
        {
            get { return (bool)this["drawDraught"]; }
            set { this["drawDraught"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("True")]
        public bool drawRefLine
        {
            get { return (bool)this["drawRefLine"]; }
            set { this["drawRefLine"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("False")]
        public bool drawPadding
        {
            get { return (bool)this["drawPadding"]; }
            set { this["drawPadding"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string projectName
        {
            get { return (string)this["projectName"]; }
            set { this["projectName"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string shipyardName
        {
            get { return (string)this["shipyardName"]; }
            set { this["shipyardName"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("0")]
        public int projectServerID
        {
            get { return (int)this["projectServerID"]; }
            set { this["projectServerID"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("0")]
        public int shipyardServerID
        {
            get { return (int)this["shipyardServerID"]; }
            set { this["shipyardServerID"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string selectedSystem
        {
            get { return (string)this["selectedSystem"]; }
            set { this["selectedSystem"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("-1")]
        public int projectDbID
        {
            get { return (int)this["projectDbID"]; }
            set { this["projectDbID"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("empty")]
        public string sectionSystem
        {
            get { return (string)this["sectionSystem"]; }
            set { this["sectionSystem"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string projectUiName
        {
            get { return (string)this["projectUiName"]; }
            set { this["projectUiName"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string shipyardUiName
        {
            get { return (string)this["shipyardUiName"]; }
            set { this["shipyardUiName"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("empty")]
        public string saveSceneSystem
        {
            get { return (string)this["saveSceneSystem"]; }
            set { this["saveSceneSystem"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("empty")]
        public string username
        {
            get { return (string)this["username"]; }
            set { this["username"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string usernameFL
        {
            get { return (string)this["usernameFL"]; }
            set { this["usernameFL"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("True")]
        public bool highlightDim
        {
            get { return (bool)this["highlightDim"]; }
            set { this["highlightDim"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Blue")]
        public string DimColor
        {
            get { return (string)this["DimColor"]; }
            set { this["DimColor"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Black")]
        public string LeaderColor
        {
            get { return (string)this["LeaderColor"]; }
            set { this["LeaderColor"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("1995-06-01")]
        public System.DateTime activateDate
        {
            get { return (System.DateTime)this["activateDate"]; }
            set { this["activateDate"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string startX
        {
            get { return (string)this["startX"]; }
            set { this["startX"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string secnumX
        {
            get { return (string)this["secnumX"]; }
            set { this["secnumX"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string spaceX
        {
            get { return (string)this["spaceX"]; }
            set { this["spaceX"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string startY
        {
            get { return (string)this["startY"]; }
            set { this["startY"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string secnumY
        {
            get { return (string)this["secnumY"]; }
            set { this["secnumY"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string spaceY
        {
            get { return (string)this["spaceY"]; }
            set { this["spaceY"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string startZ
        {
            get { return (string)this["startZ"]; }
            set { this["startZ"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string secnumZ
        {
            get { return (string)this["secnumZ"]; }
            set { this["secnumZ"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string spaceZ
        {
            get { return (string)this["spaceZ"]; }
            set { this["spaceZ"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("1/25")]
        public string scaleX
        {
            get { return (string)this["scaleX"]; }
            set { this["scaleX"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("1/40")]
        public string scaleY
        {
            get { return (string)this["scaleY"]; }
            set { this["scaleY"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("1/40")]
        public string scaleZ
        {
            get { return (string)this["scaleZ"]; }
            set { this["scaleZ"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string dontShowVersion
        {
            get { return (string)this["dontShowVersion"]; }
            set { this["dontShowVersion"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("True")]
        public bool autoSizeFrameRuler
        {
            get { return (bool)this["autoSizeFrameRuler"]; }
            set { this["autoSizeFrameRuler"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("0")]
        public int partNameAlgoIx
        {
            get { return (int)this["partNameAlgoIx"]; }
            set { this["partNameAlgoIx"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("True")]
        public bool drawBaseline
        {
            get { return (bool)this["drawBaseline"]; }
            set { this["drawBaseline"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("0")]
        public int xMin
        {
            get { return (int)this["xMin"]; }
            set { this["xMin"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("0")]
        public int zMin
        {
            get { return (int)this["zMin"]; }
            set { this["zMin"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Gray")]
        public string htStructureColor
        {
            get { return (string)this["htStructureColor"]; }
            set { this["htStructureColor"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Red")]
        public string htPipeColor
        {
            get { return (string)this["htPipeColor"]; }
            set { this["htPipeColor"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("DarkGray")]
        public string htCPColor
        {
            get { return (string)this["htCPColor"]; }
            set { this["htCPColor"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("True")]
        public bool autoDimPenetrations
        {
            get { return (bool)this["autoDimPenetrations"]; }
            set { this["autoDimPenetrations"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("D:\\SEC")]
        public string make2dPath
        {
            get { return (string)this["make2dPath"]; }
            set { this["make2dPath"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("True")]
        public bool disableOsnapAtMD
        {
            get { return (bool)this["disableOsnapAtMD"]; }
            set { this["disableOsnapAtMD"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Valvivel")]
        public string layoutStandard
        {
            get { return (string)this["layoutStandard"]; }
            set { this["layoutStandard"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("50")]
        public int getPartSectionsPadding
        {
            get { return (int)this["getPartSectionsPadding"]; }
            set { this["getPartSectionsPadding"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Yes")]
        public string partNameIncludeHidden
        {
            get { return (string)this["partNameIncludeHidden"]; }
            set { this["partNameIncludeHidden"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Section")]
        public string getPartSectionsType
        {
            get { return (string)this["getPartSectionsType"]; }
            set { this["getPartSectionsType"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("JustProfile")]
        public string getPartSectionsStiffenerNameFormat
        {
            get { return (string)this["getPartSectionsStiffenerNameFormat"]; }
            set { this["getPartSectionsStiffenerNameFormat"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Piping")]
        public string configuration
        {
            get { return (string)this["configuration"]; }
            set { this["configuration"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Manual")]
        public string getPartSectionsSceneProjectCP
        {
            get { return (string)this["getPartSectionsSceneProjectCP"]; }
            set { this["getPartSectionsSceneProjectCP"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("No")]
        public string getPartSectionsSceneProjectAddNotDefined
        {
            get { return (string)this["getPartSectionsSceneProjectAddNotDefined"]; }
            set { this["getPartSectionsSceneProjectAddNotDefined"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("No")]
        public string getPartSectionsSceneProjectAddSection
        {
            get { return (string)this["getPartSectionsSceneProjectAddSection"]; }
            set { this["getPartSectionsSceneProjectAddSection"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("8")]
        public int setPartInfoScaleIndex
        {
            get { return (int)this["setPartInfoScaleIndex"]; }
            set { this["setPartInfoScaleIndex"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("8")]
        public int manualStructureLeaderScaleIndex
        {
            get { return (int)this["manualStructureLeaderScaleIndex"]; }
            set { this["manualStructureLeaderScaleIndex"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Auto")]
        public string setPartInfoPlacement
        {
            get { return (string)this["setPartInfoPlacement"]; }
            set { this["setPartInfoPlacement"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("0")]
        public int horizontalLabelBLval
        {
            get { return (int)this["horizontalLabelBLval"]; }
            set { this["horizontalLabelBLval"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Auto")]
        public string getPartSectionsSectionType
        {
            get { return (string)this["getPartSectionsSectionType"]; }
            set { this["getPartSectionsSectionType"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("A0")]
        public string layoutPaper
        {
            get { return (string)this["layoutPaper"]; }
            set { this["layoutPaper"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Horizontal")]
        public string layoutOrientation
        {
            get { return (string)this["layoutOrientation"]; }
            set { this["layoutOrientation"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Piping & Systems")]
        public string layoutCategory
        {
            get { return (string)this["layoutCategory"]; }
            set { this["layoutCategory"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Fuel System Schematic")]
        public string layoutDrawing
        {
            get { return (string)this["layoutDrawing"]; }
            set { this["layoutDrawing"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("8")]
        public int rescaleIndex
        {
            get { return (int)this["rescaleIndex"]; }
            set { this["rescaleIndex"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("50")]
        public double blockIntExtValue
        {
            get { return (double)this["blockIntExtValue"]; }
            set { this["blockIntExtValue"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("8")]
        public int blockIntScaleIndex
        {
            get { return (int)this["blockIntScaleIndex"]; }
            set { this["blockIntScaleIndex"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("100, 100")]
        public System.Drawing.Point lastPositionFormMissingParts
        {
            get { return (System.Drawing.Point)this["lastPositionFormMissingParts"]; }
            set { this["lastPositionFormMissingParts"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("PartID")]
        public string clipboardUserAttrKey
        {
            get { return (string)this["clipboardUserAttrKey"]; }
            set { this["clipboardUserAttrKey"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("2")]
        public double manualStructureLeaderHeight
        {
            get { return (double)this["manualStructureLeaderHeight"]; }
            set { this["manualStructureLeaderHeight"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("FourView")]
        public string getPartSectionsIsometricCameraView
        {
            get { return (string)this["getPartSectionsIsometricCameraView"]; }
            set { this["getPartSectionsIsometricCameraView"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Yes")]
        public string setPartInfoAddBlockInfo
        {
            get { return (string)this["setPartInfoAddBlockInfo"]; }
            set { this["setPartInfoAddBlockInfo"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("No")]
        public string setPartInfoSelArrPts
        {
            get { return (string)this["setPartInfoSelArrPts"]; }
            set { this["setPartInfoSelArrPts"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("No")]
        public string getPartSectionsManualCrvAddLineToTop
        {
            get { return (string)this["getPartSectionsManualCrvAddLineToTop"]; }
            set { this["getPartSectionsManualCrvAddLineToTop"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("25.12.9")]
        public string fixedVersion
        {
            get { return (string)this["fixedVersion"]; }
            set { this["fixedVersion"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Cloud")]
        public string dbType
        {
            get { return (string)this["dbType"]; }
            set { this["dbType"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Yes")]
        public string setPartInfoWithLeader
        {
            get { return (string)this["setPartInfoWithLeader"]; }
            set { this["setPartInfoWithLeader"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Horizontal")]
        public string setPartInfoOrientation
        {
            get { return (string)this["setPartInfoOrientation"]; }
            set { this["setPartInfoOrientation"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("No")]
        public string getPartSectionsAddPartProjections
        {
            get { return (string)this["getPartSectionsAddPartProjections"]; }
            set { this["getPartSectionsAddPartProjections"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Manual")]
        public string getPartSectionsRefLine
        {
            get { return (string)this["getPartSectionsRefLine"]; }
            set { this["getPartSectionsRefLine"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Yes")]
        public string controlMissingPartsWithBlock
        {
            get { return (string)this["controlMissingPartsWithBlock"]; }
            set { this["controlMissingPartsWithBlock"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("True")]
        public bool groupInserts
        {
            get { return (bool)this["groupInserts"]; }
            set { this["groupInserts"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("A3")]
        public string assemblyLayoutSize
        {
            get { return (string)this["assemblyLayoutSize"]; }
            set { this["assemblyLayoutSize"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("OnlyPerspectiveView")]
        public string assemblyControlCameraView
        {
            get { return (string)this["assemblyControlCameraView"]; }
            set { this["assemblyControlCameraView"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string framePositions
        {
            get { return (string)this["framePositions"]; }
            set { this["framePositions"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("False")]
        public bool DeleteNotPipeHiddensAtMake2d
        {
            get { return (bool)this["DeleteNotPipeHiddensAtMake2d"]; }
            set { this["DeleteNotPipeHiddensAtMake2d"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("DarkGray")]
        public string FrameColor
        {
            get { return (string)this["FrameColor"]; }
            set { this["FrameColor"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("False")]
        public bool HoldPositionWithLetterViewName
        {
            get { return (bool)this["HoldPositionWithLetterViewName"]; }
            set { this["HoldPositionWithLetterViewName"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("PartNumber")]
        public string setPartInfoLabelInfo
        {
            get { return (string)this["setPartInfoLabelInfo"]; }
            set { this["setPartInfoLabelInfo"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("100, 100")]
        public System.Drawing.Point lastPositionFormAssemblyManager
        {
            get { return (System.Drawing.Point)this["lastPositionFormAssemblyManager"]; }
            set { this["lastPositionFormAssemblyManager"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("100, 100")]
        public System.Drawing.Point lastPositionFormAddEditAssembly
        {
            get { return (System.Drawing.Point)this["lastPositionFormAddEditAssembly"]; }
            set { this["lastPositionFormAddEditAssembly"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("100, 100")]
        public System.Drawing.Point lastPositionFormSubAssemblySelection
        {
            get { return (System.Drawing.Point)this["lastPositionFormSubAssemblySelection"]; }
            set { this["lastPositionFormSubAssemblySelection"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("0")]
        public int assemblyLeaderScaleIx
        {
            get { return (int)this["assemblyLeaderScaleIx"]; }
            set { this["assemblyLeaderScaleIx"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("No")]
        public string assemblyCopyLayoutsToModel
        {
            get { return (string)this["assemblyCopyLayoutsToModel"]; }
            set { this["assemblyCopyLayoutsToModel"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("3")]
        public int asmLayoutTextHeight
        {
            get { return (int)this["asmLayoutTextHeight"]; }
            set { this["asmLayoutTextHeight"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("3")]
        public int asmLayoutTextPadding
        {
            get { return (int)this["asmLayoutTextPadding"]; }
            set { this["asmLayoutTextPadding"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("9")]
        public int asmLayoutVerU
        {
            get { return (int)this["asmLayoutVerU"]; }
            set { this["asmLayoutVerU"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("12")]
        public int asmLayoutHorU
        {
            get { return (int)this["asmLayoutHorU"]; }
            set { this["asmLayoutHorU"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string pdfPath
        {
            get { return (string)this["pdfPath"]; }
            set { this["pdfPath"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("PDF")]
        public string exportLayoutType
        {
            get { return (string)this["exportLayoutType"]; }
            set { this["exportLayoutType"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Print")]
        public string exportLayoutColorMode
        {
            get { return (string)this["exportLayoutColorMode"]; }
            set { this["exportLayoutColorMode"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("2-5-10-15-20-25-33-50")]
        public string LayoutScaleList
        {
            get { return (string)this["LayoutScaleList"]; }
            set { this["LayoutScaleList"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Auto")]
        public string assemblyZoomType
        {
            get { return (string)this["assemblyZoomType"]; }
            set { this["assemblyZoomType"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Yes")]
        public string assemblyAddDetailTables
        {
            get { return (string)this["assemblyAddDetailTables"]; }
            set { this["assemblyAddDetailTables"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Metric")]
        public string measurementSystem
        {
            get { return (string)this["measurementSystem"]; }
            set { this["measurementSystem"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Auto")]
        public string getPartSectionsSceneProjectionAxis
        {
            get { return (string)this["getPartSectionsSceneProjectionAxis"]; }
            set { this["getPartSectionsSceneProjectionAxis"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("AllParts")]
        public string controlMissingPartsControlType
        {
            get { return (string)this["controlMissingPartsControlType"]; }
            set { this["controlMissingPartsControlType"] = value; }
        }
    }
}

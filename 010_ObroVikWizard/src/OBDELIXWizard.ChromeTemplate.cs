/*
 * Part of a Visual Studio wizard class that saves all open documents through the IDE's
 * File.SaveAll command and builds the text of an MSBuild project file for an Oxygene project. The
 * text is chosen by an IDE version string. The text uses '^' where line breaks belong and carries
 * a %PROJECTNAME% placeholder that nothing here fills in. SaveSolution and GetChromeTemplate share
 * only the application field that SaveSolution reads. GuidList holds two fixed GUIDs.
 */
using System;
using System.Windows.Forms;
using EnvDTE;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
namespace ObroVik.Wizard
{
    public partial class OBDELIXWizard : IDTWizard, IWin32Window
    {
        /// <summary>
        /// Asks the IDE to save everything, and does nothing when the command cannot be found or is
        /// not currently available.
        /// </summary>
        private void SaveSolution()
        {
            Command _CMD = null;
            // Commands.Item throws for an unknown command name, so the empty catch leaves _CMD
            // null and the method returns quietly instead of failing.
            try
            {
                _CMD = application.Commands.Item("File.SaveAll", -1);
            }
            catch 
            {
            }
            if (_CMD != null)
            {
                // Checking IsAvailable first keeps ExecuteCommand from being called when the IDE
                // has disabled the command in its current state.
                if (_CMD.IsAvailable)
                {
                    application.ExecuteCommand("File.SaveAll", "");
                }
            }
        }

        /// <summary>
        /// Returns a whole project file as one string, or an empty string for any version not
        /// matched below. For example, "9.0" selects the second branch and "11.0" returns "".
        /// </summary>
        private string GetChromeTemplate(string version)
        {
            // This stays empty when no branch matches, so callers get "" rather than null for an
            // unsupported version.
            string _ret = string.Empty;
            // The match is made by NativeMethods.CompareOBDELIXStrings, not by string equality, so
            // version strings are expected in the IDE's own form such as "8.0".
            if (NativeMethods.CompareOBDELIXStrings(version, "8.0"))
            {
                // Each fragment ends with '^' rather than a newline, so the finished string also
                // ends with a trailing '^'.
                _ret = "<Project DefaultTargets=\"Build\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">^";
                _ret += "  <PropertyGroup>^";
                _ret += "    <RootNamespace>%PROJECTNAME%</RootNamespace>^";        
                _ret += "    <OutputType>library</OutputType>^";
                _ret += "    <AssemblyName>%PROJECTNAME%</AssemblyName>^";
                _ret += "    <AllowGlobals>False</AllowGlobals>^";
                _ret += "    <AllowLegacyOutParams>False</AllowLegacyOutParams>^";
                _ret += "    <AllowLegacyCreate>False</AllowLegacyCreate>^";
                // This sets Release as the configuration when none is given, which makes the
                // Release property group below apply by default.
                _ret += "    <Configuration Condition=\"'$(Configuration)' == ''\">Release</Configuration>^";   
                _ret += "  </PropertyGroup>^";
                // The Debug group only applies when the configuration is explicitly Debug, and it
                // is the only place DEBUG and TRACE are defined.
                _ret += "  <PropertyGroup Condition=\" '$(Configuration)' == 'Debug' \">^";
                _ret += "    <DefineConstants>DEBUG;TRACE;</DefineConstants>^";
                _ret += "    <OutputPath>.\\bin\\Debug</OutputPath>^";
                _ret += "    <GeneratePDB>True</GeneratePDB>^";
                _ret += "    <GenerateMDB>True</GenerateMDB>^";
                _ret += "  </PropertyGroup>^";
                _ret += "  <PropertyGroup Condition=\" '$(Configuration)' == 'Release' \">^";
                _ret += "    <OutputPath>.\\bin\\Release</OutputPath>^";
                _ret += "    <EnableAsserts>False</EnableAsserts>^";
                _ret += "  </PropertyGroup>^";
                // The build targets come from the Oxygene targets file under
                // MSBuildExtensionsPath. The project cannot build unless that file exists there.
                _ret += "  <Import Project=\"$(MSBuildExtensionsPath)\\RemObjects Software\\Oxygene\\RemObjects.Oxygene.targets\" />^";
                _ret += "  <ItemGroup>^";
                _ret += "    <Reference Include=\"mscorlib\">^";
                _ret += "      <HintPath>$(Framework)\\mscorlib.dll</HintPath>^";
                _ret += "    </Reference>^";
                _ret += "    <Reference Include=\"System\">^";
                _ret += "      <HintPath>$(Framework)\\System.dll</HintPath>^";
                _ret += "    </Reference>^";
                _ret += "    <Reference Include=\"System.Data\">^";
                _ret += "      <HintPath>$(Framework)\\System.Data.dll</HintPath>^";
                _ret += "    </Reference>^";
                _ret += "    <Reference Include=\"System.Xml\">^";
                _ret += "      <HintPath>$(Framework)\\System.Xml.dll</HintPath>^";
                _ret += "    </Reference>^";
                _ret += "  </ItemGroup>^";
                // This empty item group means the generated project starts with no source files
                // listed.
                _ret += "  <ItemGroup />^";
                _ret += "</Project>^";
            }
            else if (NativeMethods.CompareOBDELIXStrings(version, "9.0") 
                || NativeMethods.CompareOBDELIXStrings(version, "10.0"))
            {
                // This template matches the 8.0 one line for line except for the
                // ToolsVersion="3.5" attribute on the Project element, so a change made to one
                // template usually has to be repeated in the other.
                _ret = "<Project DefaultTargets=\"Build\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\" ToolsVersion=\"3.5\">^";
                _ret += "  <PropertyGroup>^";
                _ret += "    <RootNamespace>%PROJECTNAME%</RootNamespace>^";
                _ret += "    <OutputType>library</OutputType>^";
                _ret += "    <AssemblyName>%PROJECTNAME%</AssemblyName>^";
                _ret += "    <AllowGlobals>False</AllowGlobals>^";
                _ret += "    <AllowLegacyOutParams>False</AllowLegacyOutParams>^";
                _ret += "    <AllowLegacyCreate>False</AllowLegacyCreate>^";
                _ret += "    <Configuration Condition=\"'$(Configuration)' == ''\">Release</Configuration>^";
                _ret += "  </PropertyGroup>^";
                _ret += "  <PropertyGroup Condition=\" '$(Configuration)' == 'Debug' \">^";
                _ret += "    <DefineConstants>DEBUG;TRACE;</DefineConstants>^";
                _ret += "    <OutputPath>.\\bin\\Debug</OutputPath>^";
                _ret += "    <GeneratePDB>True</GeneratePDB>^";
                _ret += "    <GenerateMDB>True</GenerateMDB>^";   
                _ret += "  </PropertyGroup>^";
                _ret += "  <PropertyGroup Condition=\" '$(Configuration)' == 'Release' \">^";
                _ret += "    <OutputPath>.\\bin\\Release</OutputPath>^";
                _ret += "    <EnableAsserts>False</EnableAsserts>^";
                _ret += "  </PropertyGroup>^";
                _ret += "  <Import Project=\"$(MSBuildExtensionsPath)\\RemObjects Software\\Oxygene\\RemObjects.Oxygene.targets\" />^";
                _ret += "  <ItemGroup>^";
                _ret += "    <Reference Include=\"mscorlib\">^";
                _ret += "      <HintPath>$(Framework)\\mscorlib.dll</HintPath>^";
                _ret += "    </Reference>^";
                _ret += "    <Reference Include=\"System\">^";
                _ret += "      <HintPath>$(Framework)\\System.dll</HintPath>^";
                _ret += "    </Reference>^";
                _ret += "    <Reference Include=\"System.Data\">^";
                _ret += "      <HintPath>$(Framework)\\System.Data.dll</HintPath>^";
                _ret += "    </Reference>^";
                _ret += "    <Reference Include=\"System.Xml\">^";
                _ret += "      <HintPath>$(Framework)\\System.Xml.dll</HintPath>^";
                _ret += "    </Reference>^";
                _ret += "  </ItemGroup>^";
                _ret += "  <ItemGroup />^";
                _ret += "</Project>^";
            }
            // The result is built by repeated concatenation, and each += creates a new string.
            return _ret;
        }
    }

    /// <summary>
    /// Holds two fixed GUIDs as static readonly fields. They are created once, when the type is
    /// first used, and cannot be reassigned afterwards.
    /// </summary>
    internal class GuidList
    {
        public static readonly Guid guidOBDELIXPackagePkg = new Guid("{5F3E14E2-C83A-47D7-9679-ACD08147E061}");
        public static readonly Guid guidOBDELIXPackageCmdSet = new Guid("{B0FCCA2D-C6A2-4f0c-B066-B63B5BD84BE1}");
    };
}

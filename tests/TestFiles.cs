using System.Collections.Generic;
using System.IO;
using System.Linq;
using DSMUtilities;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("DSM.Tests.ProgramTestsLast", "DSM.Tests")]

namespace DSM.Tests
{
    /// <summary>
    /// Runs the test classes with ServiceToolTests last: the agent thread of the program it starts ends only
    /// when it next wakes and sees ConnectionLost, and a later test that connects would wake it again.
    /// </summary>
    public class ProgramTestsLast : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName.EndsWith(".ServiceToolTests")).ThenBy(c => c.DisplayName);
        }
    }

    /// <summary>Writes the encrypted user and DRM files the program reads from its config folder.</summary>
    static class TestFiles
    {
        /// <summary>Loads the texts once, as Program.Main does.</summary>
        public static void LoadTexts()
        {
            if (BelraTix.TranslationSupport._stringHash.Count == 0)
            {
                Assert.True(BelraTix.TranslationSupport.LoadStrings());
            }
        }

        /// <summary>
        /// ConfigurationData keeps the first user it reads for the whole process; a program started now
        /// would read the user written since, as this makes it do.
        /// </summary>
        public static void ForgetCachedUser()
        {
            typeof(Utilities.DSMConfigurationData).GetField("_UserName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(Utilities.ConfigurationData, "");
        }

        public static string ConfigPath(string name)
        {
            return Path.Combine(Utilities.GetConfigDirectory(), name);
        }

        public static void WriteEncrypted(string name, string xml)
        {
            Directory.CreateDirectory(Utilities.GetConfigDirectory());
            File.WriteAllText(ConfigPath(name), Encryption.Encrypt(xml));
        }

        public static string ReadDecrypted(string name)
        {
            return Encryption.Decrypt(File.ReadAllText(ConfigPath(name)));
        }

        public static void WriteUser(string technicianID, string dsmToolElements)
        {
            WriteEncrypted("DSMUsers.xml", "<Users><User technicianID=\"" + technicianID + "\"><ServiceTools>" +
                "<ServiceTool><Name>DSM</Name>" + dsmToolElements + "</ServiceTool></ServiceTools></User></Users>");
        }

        public static void WriteDRM(string technicianID, params string[] toolAndPeriod)
        {
            string apps = "";
            for (int i = 0; i < toolAndPeriod.Length; i += 2)
            {
                apps += "<Application Name=\"" + toolAndPeriod[i] + "\"><ConfigurationSettings><AuthenticationPeriod>" +
                    toolAndPeriod[i + 1] + "</AuthenticationPeriod></ConfigurationSettings></Application>";
            }
            WriteEncrypted(technicianID.ToUpper() + ".xml", "<DRM><UserDetails /><ApplicationSettings>" + apps +
                "</ApplicationSettings></DRM>");
        }
    }
}

using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using NLog;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using System.Collections.Generic;
using JaldeMex.Omega.Services.AppSettings.PreferencesSettings;
using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.UI.Design.Solution
{
    public class JSONfileHelper
    {
        #region Attributes
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private const string SolutionFolder = "Solutions";
        #endregion


        private static string SolutionFolderPath
        {
            get { return Path.Combine(ConfigSettings.SoftwareDocumentFolderPath, SolutionFolder); }
        }

        /// <summary>
        /// Load all the Solution files of json solution files in the JSONfile folder
        /// </summary>
        /// <returns>the lis of solutions found</returns>
        public static List<SolutionToSerialize> LoadSolutionsFromDirectory()
        {
            try
            {
                // Read all files in ./JSONfile directory and parse name path into list of solutions
                var listSolutionList = new List<SolutionToSerialize>();

                if (!Directory.Exists(SolutionFolderPath))
                    Directory.CreateDirectory(SolutionFolderPath);

                var allSolutionFiles = Directory.GetFiles(SolutionFolderPath);

                foreach (var f in allSolutionFiles)
                {
                    try
                    {
                        StreamReader oReader = new StreamReader(f);
                        string textToDeserialize = oReader.ReadToEnd();
                        oReader.Close();
                        listSolutionList.Add(JsonConvert.DeserializeObject<SolutionToSerialize>(textToDeserialize));
                    }
                    catch (Exception exc)
                    {
                        logger.Error(exc, "Error while loading solution from file {0}. Solution is ignored.\n {1}", f, exc);
                    }
                }

                return listSolutionList;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Error while loading solutions: {0}", ex);
                throw;
            }
        }

        /// <summary>
        /// Load one Solution file
        /// </summary>
        /// <param name="fileName">the file name to load</param>
        /// <returns>the Solution loaded to serialize</returns>
        public static SolutionToSerialize LoadSolutionFromFile(string fileName)
        {
            try
            {
                SolutionToSerialize readFile = new SolutionToSerialize();

                if (fileName != null)
                {
                    StreamReader oReader = new StreamReader(fileName);
                    string textToDeserialize = oReader.ReadToEnd();
                    oReader.Close();

                    readFile = JsonConvert.DeserializeObject<SolutionToSerialize>(textToDeserialize);
                    SaveOnFile(readFile);
                }

                return readFile;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Error while loading solution from file {0}: {1}", fileName, ex);
                throw;
            }
        }

        /// <summary>
        /// Retrieve a solution from filePath in SoftwareDocumentFolderPath PowerUserSoftware/Solutions by the solution Id.
        /// </summary>
        /// <param name="solutionToEditId">The info needs to recover the solution from the filePath by matching the GUID at the end of the file </param>
        /// <returns>The solution brings back and the file path or (null, "") if there is no solution</returns>
        public static Tuple<SolutionToSerialize, string> RetrieveSolutionFromFile(string solutionToEditId)
        {
            try
            {
                // Read all files in ./JSONfile directory and look for a solution with solutionToEditId id
                string fileName = "";
                SolutionToSerialize readFile = null;

                var allSolutionFiles = Directory.GetFiles(SolutionFolderPath);

                foreach (var f in allSolutionFiles)
                {
                    // Filename looks like "My_Solution_8e306237-4ee9-49af-a15e-b82b6ce2508b.json"
                    var splitName = Path.GetFileName(f).Split('_');

                    // If filename contains 'SolutionName[_][GUID string].json', check if we get a solution linked to the old solution Guid
                    if (splitName.Length > 1)
                    {
                        var solutionGuidAsString = splitName[splitName.Length - 1].Split('.')[0];

                        // If the filename contains a solution name AND the GUID linked to our solution file, save the found file
                        if (solutionGuidAsString != null && solutionGuidAsString == solutionToEditId)
                        {
                            fileName = f;
                        }
                    }
                }

                if (!String.IsNullOrEmpty(fileName))
                {
                    StreamReader oReader = new StreamReader(fileName);
                    string textToDeserialize = oReader.ReadToEnd();
                    oReader.Close();
                    readFile = JsonConvert.DeserializeObject<SolutionToSerialize>(textToDeserialize);
                }

                return new Tuple<SolutionToSerialize, string>(readFile, fileName);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Error while retrieving solution from file. Solution id = {0}: {1}", solutionToEditId, ex);
                return null;
            }
        }

        /// <summary>
        /// Delete a solution from filePath in SoftwareDocumentFolderPath PowerUserSoftware/Solutions by the solution Id.
        /// </summary>
        /// <param name="solutionToDeleteId">The info needs to recover the solution from the filePath by matching the GUID at the end of the file </param>
        /// <returns>true if the solution is correctly deleted</returns>
        public static bool DeleteFile(string solutionToDeleteId)
        {
            try
            {
                // Read all files in ./JSONfile directory and look for a solution with solutionToDeleteId id
                bool isFileDeleted = false;

                var allSolutionFiles = Directory.GetFiles(SolutionFolderPath);

                foreach (var f in allSolutionFiles)
                {
                    // Filename looks like "My_Solution_8e306237-4ee9-49af-a15e-b82b6ce2508b.json"
                    var splitName = Path.GetFileName(f).Split('_');

                    // If filename contains 'SolutionName[_][GUID string].json', check if we get a solution linked to the old solution Guid
                    if (splitName.Length > 1)
                    {
                        var solutionGuidAsString = splitName[splitName.Length - 1].Split('.')[0];

                        // If the filename contains a solution name AND the GUID linked to our solution file, save the found file
                        if (solutionGuidAsString != null && solutionGuidAsString == solutionToDeleteId)
                        {
                            File.Delete(f);
                            isFileDeleted = true;
                        }
                    }
                }

                return isFileDeleted;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Error while deleting solution file. Solution id = {0}: {1}", solutionToDeleteId, ex);
                return false;
            }
        }

        /// <summary>
        /// Edit an existing solution from filePath in SoftwareDocumentFolderPath PowerUserSoftware/Solutions
        /// </summary>
        /// <param name="objectToSerialize">Serialized file after edit</param>
        /// <param name="fileName">Name of the file to edit</param>
        public static void EditExistingFile(SolutionToSerialize objectToSerialize, string fileName)
        {
            // Read the file and edit it so we can keep all the adjustments
            string textToDeserialize = File.ReadAllText(fileName);
            var allData = new SolutionToSerialize();

            JsonConvert.PopulateObject(textToDeserialize, allData);
            allData.Name = objectToSerialize.Name;
            allData.Description = objectToSerialize.Description;
            allData.IsHeating = objectToSerialize.IsHeating;
            allData.IsBlinds = objectToSerialize.IsBlinds;
            allData.IsCooling = objectToSerialize.IsCooling;
            allData.IsShutters = objectToSerialize.IsShutters;
            allData.IsVentilation = objectToSerialize.IsVentilation;
            allData.IsLighting = objectToSerialize.IsLighting;
            allData.ImageForSerialization = objectToSerialize.ImageForSerialization;
            allData.IconForSerialization = objectToSerialize.IconForSerialization;

            var jsonValue = JsonConvert.SerializeObject(allData, Formatting.None, new JsonSerializerSettings()
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore
            });

            if (!Directory.Exists(SolutionFolderPath))
                Directory.CreateDirectory(SolutionFolderPath);

            fileName = Path.Combine(SolutionFolderPath, fileName);

            // Writing solution JSON file
            var file = new System.IO.StreamWriter(fileName);

            file.WriteLine(jsonValue);
            file.Close();
        }

        /// <summary>
        /// SaveOnFile in product directory ./SOLUTION
        /// </summary>
        /// <param name="objectToSerialize">the object to serialize in json on the file</param>
        private static void SaveOnFile(object objectToSerialize)
        {
            string userName = Preferences.Instance.Infos.UserName;
            var jsonValue = JsonConvert.SerializeObject(objectToSerialize, Formatting.None, new JsonSerializerSettings()
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore
            });
            string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");

            SolutionToSerialize solution = (SolutionToSerialize)objectToSerialize;
            string solutionId = "";
            if (solution != null && solution.Id != null)
            {
                solutionId = solution.Id;
            }

            string filepath = userName + timestamp + "_" + solutionId + ".json";

            if (!Directory.Exists(SolutionFolderPath))
                Directory.CreateDirectory(SolutionFolderPath);

            filepath = Path.Combine(SolutionFolderPath, filepath);
            var file = new System.IO.StreamWriter(filepath);
            file.WriteLine(jsonValue);
            file.Close();
        }

        /// <summary>
        /// Create the No User json file
        /// </summary>
        /// <param name="objectToSerialize">The datas which will be stocked in the file</param>
        public static void CreateFile(object objectToSerialize)
        {
            CreateBaseFile();
            CreateUser();
            SaveOnFile(objectToSerialize);
        }

        /// <summary>
        /// Add User to the list
        /// </summary>
        /// <param name="name">name of the user</param>
        public static void CreateUser(string name = "none")
        {
            PreferencesUser user = new PreferencesUser()
            {
                UserName = name
            };
            
            Preferences.Instance.JsonUsers.Add(user);
            CheckUserLimitation();
        }


        /// <summary>
        /// Check if the number of user is under the Max user of 20
        /// </summary>
        public static void  CheckUserLimitation()
        {
            if (Preferences.Instance.JsonUsers.Count > 20)
            {
                
                int lastCo = 0;
                PreferencesUser lastUser=null;
                foreach (var user in Preferences.Instance.JsonUsers)
                {
                    if (user.UserId != "none")
                    {
                        if (lastCo == 0 || user.LastConnexion < lastCo)
                        {
                            lastCo = user.LastConnexion;
                            lastUser = user;
                        }
                    }
                }
                
                if(lastUser != null)
                    Preferences.Instance.JsonUsers.Remove(lastUser);
                    
            }
        }

        /// <summary>
        /// Create the base structure of the solution file
        /// </summary>
        private static void CreateBaseFile()
        {

            Preferences.Instance.JsonUsers = new List<PreferencesUser>();
            Preferences.Instance.JsonUserSettings = new PreferencesBase()
            {
                USERS = Preferences.Instance.JsonUsers
            };
        }
    }
}

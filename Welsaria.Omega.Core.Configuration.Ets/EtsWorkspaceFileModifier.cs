/*
 * Rewrites a workspace XML file in place by loading it, setting the first content panel's add-in
 * id and the stored file name to this file's path, then saving over it.
 */
using System.Xml;

namespace Welsaria.Omega.Core.Configuration.Ets
{
	internal class EtsWorkspaceFileModifier
	{
		public string FilePath { get; }

		public EtsWorkspaceFileModifier(string workspaceFilePath)
		{
			FilePath = workspaceFilePath;
		}

		public void ApplySettings(string addInId)
		{
			XmlDocument workspaceXmlDoc = new XmlDocument();
			workspaceXmlDoc.Load(FilePath);
			SetAddInAsDefault(workspaceXmlDoc, addInId);
			workspaceXmlDoc.Save(FilePath);
		}

		private void SetAddInAsDefault(XmlDocument workspaceXmlDoc, string addInId)
		{
			// Only the first matching node is changed; if either path is absent, SelectSingleNode
			// returns null, the assignment throws, and ApplySettings never reaches Save.
			workspaceXmlDoc
				.SelectSingleNode("//Workspace/TabPages/TabPage/ContentPanelSettings/ContentPanelSettings/AddInId")
				.InnerText = addInId;
			workspaceXmlDoc
				.SelectSingleNode("//Workspace/FileName")
				.InnerText = FilePath;
		}
	}
}

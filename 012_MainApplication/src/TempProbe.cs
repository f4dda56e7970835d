namespace JaldeMex.Omega.UI.Design.Bom.Report { }

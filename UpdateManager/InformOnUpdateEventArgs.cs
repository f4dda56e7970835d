using System;

namespace JaldeMex.SoftwareUpdate {
	// Summary:
	//     Provides data in the case a check for updates needs the user to be informed
    public class InformOnUpdateEventArgs : EventArgs {
        /// <summary>
        /// Readonly and exposed only through Kind, so every handler sees the kind given to the
        /// constructor.
        /// </summary>
        private readonly InformOnUpdateKind _kind;

        // Summary:
        //     Initialize a IInformOnUpdateEventArgs with an InformOnUpdateKind
        //
        // Paramters:
        //   kind:
        //     The InformOnUpdateKind that is used to initialize the IInformOnUpdateEventArgs
        //
        // Returns:
        //     the new instance
        public InformOnUpdateEventArgs(InformOnUpdateKind kind) {
            _kind = kind;
        }

        // Summary:
		//     Gets the kind of the inform on update event args.
	    public InformOnUpdateKind Kind {
            get { return _kind; }
        }
    }
}

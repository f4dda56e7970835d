/*
 * Builds the preview model of a multitouch wall panel from a product's configuration parameters
 * and lets a view switch between screens and their sub-screens. The constructor calls
 * UpdateScreens, which reads device parameters for the screen count and each screen's type,
 * collects the visible channels of that screen and passes them to GenerateMultitouchScreen to get
 * a MultitouchScreen with its MultitouchChannel list. UpdateRepresentation then turns those
 * channels into icon renders, backgrounds and sub-screens, loading images through the three
 * GetIconFrom helpers. MultitouchScreens, DisplayedMultitouchScreens, SelectedScreen and
 * DisplaySubScreens are the bindable state, and DisplaySubScreenCommand flips the view between the
 * top-level list and the selected screen's sub-screens.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using Welsaria.Omega.Core.Model;
using static JaldeMex.Omega.UI.Design.Controls.ProductParameter.MultitouchPreview.Multitouch;

namespace JaldeMex.Omega.UI.Design.Controls.ProductParameter.MultitouchPreview
{
    /// <summary>
    /// View model for the preview; every public setter raises a change notification through
    /// NotifyPropertyChangedBase so the view rebinds. The screen list is built once in the
    /// constructor; after that, this class itself only changes the displayed list, the selection
    /// and the sub-screen flag, all inside DisplaySubScreenExecute.
    /// </summary>
    public class MultitouchPreviewViewModel : NotifyPropertyChangedBase
    {
        #region Properties

        /// <summary>
        /// Top-level screens in ascending screen index order, one per index that produced a screen;
        /// UpdateScreens replaces it with a fresh collection and then appends to it.
        /// </summary>
        private ObservableCollection<MultitouchScreen> multitouchScreens;

        /// <summary>
        /// The setter raises the notification even when the same collection is assigned again;
        /// items added later are announced by the ObservableCollection itself, not by this
        /// property.
        /// </summary>
        public ObservableCollection<MultitouchScreen> MultitouchScreens
        {
            get { return this.multitouchScreens; }
            set
            {
                this.multitouchScreens = value;
                OnPropertyChanged("MultitouchScreens");
            }
        }

        /// <summary>
        /// The collection the view actually lists: either the very same instance as
        /// MultitouchScreens or the SubScreens collection of the screen that was selected when
        /// sub-screen display was switched on.
        /// </summary>
        private ObservableCollection<MultitouchScreen> displayedMultitouchScreens;

        /// <summary>
        /// Assigning here is how DisplaySubScreenExecute swaps the view between levels; no items
        /// are copied, only the reference is replaced.
        /// </summary>
        public ObservableCollection<MultitouchScreen> DisplayedMultitouchScreens
        {
            get { return displayedMultitouchScreens; }
            set
            {
                displayedMultitouchScreens = value;
                OnPropertyChanged("DisplayedMultitouchScreens");
            }
        }

        /// <summary>
        /// Currently chosen screen, from the top-level list or from a sub-screen list;
        /// DisplaySubScreenExecute reads its ParentScreen and SubScreens, so it must not be null
        /// when that command runs.
        /// </summary>
        private MultitouchScreen selectedScreen;

        public MultitouchScreen SelectedScreen
        {
            get { return this.selectedScreen; }
            set
            {
                this.selectedScreen = value;
                OnPropertyChanged("SelectedScreen");
            }
        }

        /// <summary>
        /// True while DisplayedMultitouchScreens holds sub-screens. It is only a flag: setting it
        /// directly does not swap the displayed collection, which happens in
        /// DisplaySubScreenExecute.
        /// </summary>
        private bool displaySubScreens;

        public bool DisplaySubScreens
        {
            get { return displaySubScreens; }
            set
            {
                displaySubScreens = value;

                OnPropertyChanged("DisplaySubScreens");
            }
        }

        private ICommand displaySubScreenCommand;

        /// <summary>
        /// Created on first read and cached in the field, so every binding gets the same
        /// DelegateCommand instance; it takes no parameter and no can-execute delegate is passed.
        /// </summary>
        public ICommand DisplaySubScreenCommand
        {
            get { return displaySubScreenCommand ?? (displaySubScreenCommand = new DelegateCommand(DisplaySubScreenExecute)); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Order matters: UpdateScreens must run first because the next lines read
        /// MultitouchScreens, and it replaces that list before any early return, so even a product
        /// without a screen-count parameter leaves an empty, non-null list.
        /// </summary>
        public MultitouchPreviewViewModel(ProductViewModel selectedProduct)
        {
            this.UpdateScreens(selectedProduct);
            DisplaySubScreens = false;
            // The view starts at top level by sharing the same collection instance, so anything
            // later added to MultitouchScreens shows up in the displayed list too.
            this.DisplayedMultitouchScreens = this.MultitouchScreens;
            // With no screens this yields null, so there is no initial selection.
            this.SelectedScreen = this.MultitouchScreens.FirstOrDefault();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Toggles between the top-level list and the sub-screens of the selected screen and moves
        /// the selection so it stays in the displayed list. Example: with a rotary blind screen
        /// selected whose ParentScreen is unset, the first call sets the flag to true, shows its
        /// one-element SubScreens and selects that sub-screen; the second call sets the flag to
        /// false, shows MultitouchScreens again and selects the sub-screen's ParentScreen, which is
        /// the blind screen itself.
        /// </summary>
        void DisplaySubScreenExecute()
        {
            // Reads the field and writes the property so the new value is announced; the following
            // lines read the already flipped field.
            DisplaySubScreens = !displaySubScreens;
            // Captured before the displayed list or selection change. When going back to top level
            // this is the parent of the sub-screen being left and becomes the new selection; when
            // entering sub-screens from a screen whose ParentScreen is unset it is null, and the
            // first sub-screen is chosen instead.
            var parentScreen = SelectedScreen.ParentScreen;

            // Switching on shows SelectedScreen.SubScreens, which UpdateRepresentation assigns
            // only for rotary blind screens and for room temperature screens; switching off
            // returns to the top-level collection instance.
            DisplayedMultitouchScreens = displaySubScreens ? SelectedScreen.SubScreens : MultitouchScreens;
            // The parent wins when there is one; otherwise the first entry of the newly displayed
            // list is selected, or null if that list is empty.
            SelectedScreen = parentScreen ?? DisplayedMultitouchScreens.FirstOrDefault();
        }

        /// <summary>
        /// Rebuilds MultitouchScreens from the product. For each screen index from 1 to the
        /// configured count it resolves the screen type, collects the matching channels, reads the
        /// per-type extra parameter, builds the screen, names it and, unless no preview is
        /// possible, fills its representation before adding it. Indices with a missing type
        /// parameter, no matching channels or a null result from GenerateMultitouchScreen are
        /// skipped, so the list can be shorter than the count.
        /// </summary>
        private void UpdateScreens(ProductViewModel productViewModel)
        {
            // Replaced before any lookup so an early return still leaves a valid empty collection,
            // which the constructor relies on.
            this.MultitouchScreens = new ObservableCollection<MultitouchScreen>();

            // Get Number of screens
            var busParameters = productViewModel.Device.GetParameters(true).Where(p => p.Definition != null).ToList();
            // busParameters, built just above, keeps only parameters with a Definition because
            // every later lookup dereferences p.Definition.Id. Channels must be visible and not
            // belong to the channel whose Id is general; both lists are materialised once with
            // ToList and searched again for each screen index.
            var groupFunctionsModessViewModels = productViewModel.Channels.Where(c => c.IsVisible && c.Function.Channel.Id != "general").ToList();

            // The count comes from a single device parameter matched by its exact Definition Id;
            // without it no screens are built and the method returns leaving the empty list.
            var numbersOfScreensParameter = busParameters.FirstOrDefault(p => p.Definition.Id == "How_many_screens_do_you_use_(1-9)?");
            if (numbersOfScreensParameter == null) return;
            // int.Parse throws FormatException when the value is not an integer, and a count of
            // zero or less makes the loop below run no iterations.
            var numbersOfScreens = int.Parse(numbersOfScreensParameter.Value);

            // Screen indices are 1-based and are built into the parameter Ids and channel Ids
            // below; for example, i = 3 looks up the type parameter ending in -3.
            for (var i = 1; i <= numbersOfScreens; i++)
            {
                // currentScreen copies the loop variable for the lambdas; the two
                // extended-parameter lookups use i directly, which holds the same number.
                var currentScreen = i;
                // Get type OF Screens
                var screenTypeParameter = busParameters.FirstOrDefault(p => p.Definition.Id == "Which_screen_type_do_you_use-" + currentScreen);
                // A missing type parameter skips just this index; the loop continues with the next
                // one.
                if (screenTypeParameter == null) continue;
                // Enum.Parse accepts a ScreenType member name or numeric value and throws
                // ArgumentException on anything else, which ends the whole rebuild.
                var screenType = (ScreenType)Enum.Parse(typeof(ScreenType), screenTypeParameter.Value);
                var extendedParameter = string.Empty;

                // Room temperature screens take every channel whose Function.Channel.Id is exactly
                // thermostat, regardless of the screen index; every other type takes channels
                // whose Id contains "screen" followed by the index as a substring, so for index 2
                // any Id containing screen2 matches.
                var channelOfScreen = screenType == ScreenType.RoomTemperature ? groupFunctionsModessViewModels.Where(c => c.Function.Channel.Id == "thermostat").ToList() : groupFunctionsModessViewModels.Where(c => c.Function.Channel.Id.Contains("screen" + currentScreen)).ToList();
                // No matching channel means nothing to preview for this index, so it is skipped
                // before any of its other parameters are read.
                if (!channelOfScreen.Any()) continue;

                // extendedParameter carries the one extra value GenerateMultitouchScreen needs for
                // this type: the button layout for the extended type and the design for room
                // temperature. It stays empty for the other types, which never read it; for these
                // two types GenerateMultitouchScreen passes it to Enum.Parse, so the parameter
                // must be present for the screen to be built.
                if (screenType == ScreenType.OneFourFunctionsExt)
                {
                    // Example: for i = 4 the Id looked up is screen4-extended-Position_of_buttons,
                    // and its value has to name a ScreenButtonPositionExt member.
                    var extendedType = busParameters.FirstOrDefault(p => p.Definition.Id == string.Format("screen{0}{1}", i, "-extended-Position_of_buttons"));

                    extendedParameter = extendedType != null? extendedType.Value : extendedParameter; ;
                }
                if (screenType == ScreenType.RoomTemperature)
                {
                    // The room temperature design is read per screen index; its value has to name
                    // a FunctionDesign member, and UpdateRepresentation draws Vertical and Rotary.
                    var extendedType = busParameters.FirstOrDefault(p => p.Definition.Id == "Which_screen_design_do_you_use-" + i);

                    extendedParameter = extendedType != null ? extendedType.Value : extendedParameter; ;
                }

                // Passing the full channel list lets GenerateMultitouchScreen check the channel
                // count its type needs; a null result means the channels did not fit and the index
                // is skipped.
                var multitouchScreen = this.GenerateMultitouchScreen(channelOfScreen, screenType, extendedParameter);
                if (multitouchScreen == null) continue;
                // Naming happens here, after the screen exists but before UpdateRepresentation,
                // because the sub-screens built there copy screen.Name.
                var nameScreenParameter = busParameters.FirstOrDefault(p => p.Definition.Id == "screen-name-" +currentScreen);
                var name = channelOfScreen.First().Name.Split('-');
                // An explicit screen-name parameter wins; otherwise the first channel's name is
                // split on '-' and, with two or more parts, the trimmed first part is used, else
                // the whole name. Example: a channel named "Hall - Light" gives "Hall", while
                // "Hall" stays "Hall".
                multitouchScreen.Name = nameScreenParameter != null? nameScreenParameter.Value : name.Length >=2 ? name[0].Trim() : channelOfScreen.First().Name;

                // Screens flagged NoPreviewAvailable are still listed with their name, but without
                // icons, backgrounds or sub-screens.
                if (!multitouchScreen.NoPreviewAvailable)
                {                  
                    this.UpdateRepresentation(multitouchScreen);
                }

                // Appended only after its representation is complete, so the collection's change
                // notification delivers a finished screen.
                this.MultitouchScreens.Add(multitouchScreen);
            }
        }

        /// <summary>
        /// Updates the information about screen functions based in product parameters and screen type
        /// </summary>
        /// <param name="channels">List of channels that belongs to a common screen</param>
        /// <param name="screenType">Type of the generated the screen</param>
        private MultitouchScreen GenerateMultitouchScreen(List<ChannelViewModel> channels, ScreenType screenType, string extra = "")
        {
            // Like a wrong channel count below, an empty list yields null, the signal for
            // UpdateScreens to drop this screen index.
            if (!channels.Any())
            {
                return null;
            }

            // The type is set first because UpdateRepresentation switches on it. The method has
            // three kinds of exit: null when the channels do not fit the type, a screen with
            // NoPreviewAvailable set as soon as a channel has no usable preset, and a populated
            // screen at the end.
            var screen = new MultitouchScreen { ScreenType = screenType };

            // Generate channels base on screen type
            switch (screenType)
            {
                // Single-function screens need exactly one channel; this block builds one
                // MultitouchChannel for it, or for the scene preset up to four symbol buttons or
                // three name-based entries instead.
                case ScreenType.OneFunction:
                {
                    // Any other channel count means the configuration does not match this layout,
                    // so no screen is produced at all, not even a no-preview one.
                    if (channels.Count != 1)
                    {
                        return null;
                    }

                    var channel = channels.First();

                    // Only parameters with a Definition are kept, since every lookup below reads
                    // p.Definition.Id.
                    var parameters = channel.Function.GetParameters(true).Where(p => p.Definition != null).ToList();

                    string presetValue = null;

                    // The preset Id comes from the function's Preset when one is set; only
                    // otherwise is the Function parameter translated through
                    // Multitouch.GetPresetFromValue1Function. The two-function and extended types
                    // use their own translators for the same fallback.
                    if (channel.Function.Preset != null)
                    {
                        presetValue = channel.Function.Preset.Id;
                    }
                    else
                    {
                        var parameterPreset = parameters.FirstOrDefault(p => p.Definition.Id == "Function");
                        if (parameterPreset != null)
                        {
                            presetValue = Multitouch.GetPresetFromValue1Function(parameterPreset.Value);
                        }
                    }

                    // A null or empty preset, whether nothing was found or the translation gave
                    // nothing, marks the screen as having no preview and returns it with no
                    // channels, so UpdateScreens lists it but skips UpdateRepresentation.
                    if (string.IsNullOrEmpty(presetValue))
                    {
                        screen.NoPreviewAvailable = true;
                        return screen;
                    }

                    // The channel Id is the channel's display name; the same holds for every
                    // MultitouchChannel built in this method except the name-based scene entries.
                    var multitouchChannel = new MultitouchChannel { Id = channel.Name, PresetId = presetValue };

                    // Both are typed object because they hold different enums by preset:
                    // FunctionDesign for dimming, blind and shutter designs, SceneRepresentation
                    // for scenes, FunctionSymbolSw for switch and dimming symbols. Presets not
                    // listed below leave both null, and UpdateRepresentation reads them only for
                    // presets that set them.
                    object symbolFunction = null;
                    object symbolType = null;
                    switch (presetValue)
                    {
                        case "toggle-switch":
                        case "switch-on":
                        case "switch-off":
                        case "switch-onoff":
                        case "pb_lck_toggle":
                            var switchSymbol = parameters.FirstOrDefault(p => p.Definition.Id == "Which_function_symbol_do_you_use-sw");
                            // A missing symbol parameter falls back to FunctionSymbolSw.Table;
                            // otherwise the value has to parse as a FunctionSymbolSw name or
                            // number.
                            symbolType = switchSymbol == null ? FunctionSymbolSw.Table : (Multitouch.FunctionSymbolSw)Enum.Parse(typeof(Multitouch.FunctionSymbolSw), switchSymbol.Value);
                            break;
                        case "dimming":

                            // Get symbol Type and Design of current channel knowing their function
                            var dimSwitchSymbol = parameters.FirstOrDefault(p => p.Definition.Id == "Which_function_symbol_do_you_use-dim");
                            var dimDesignType = parameters.FirstOrDefault(p => p.Definition.Id == "Which_screen_design_do_you_use-dim");

                            // Dimming needs a symbol and a design: the symbol defaults to Table
                            // and the design to Rotary, which decides in UpdateRepresentation
                            // whether a vertical track or a round control is drawn.
                            symbolType = dimSwitchSymbol == null ? FunctionSymbolSw.Table : (Multitouch.FunctionSymbolSw)Enum.Parse(typeof(Multitouch.FunctionSymbolSw), dimSwitchSymbol.Value);
                            symbolFunction = dimDesignType == null ? FunctionDesign.Rotary :  (Multitouch.FunctionDesign)Enum.Parse(typeof(Multitouch.FunctionDesign), dimDesignType.Value);

                            break;
                        case "blind":
                        case "shutter":
                            var blindShutterDesign = parameters.FirstOrDefault(p => p.Definition.Id == "Which_screen_design_do_you_use-shutter");
                            // Blind and shutter share one design parameter with Rotary as default;
                            // only the design is stored, because UpdateRepresentation draws fixed
                            // height and slat images for these presets.
                            symbolFunction = blindShutterDesign == null ? FunctionDesign.Rotary : (Multitouch.FunctionDesign)Enum.Parse(typeof(FunctionDesign), blindShutterDesign.Value);
                            break;

                        case "scene":
                            var design = parameters.FirstOrDefault(p => p.Definition.Id == "Which_design_do_you_use-sc");
                            var sceneButtonPosition = parameters.FirstOrDefault(p => p.Definition.Id == "Position_of_buttons");
                            // symbolFunction becomes a SceneRepresentation here, defaulting to
                            // ButtonWithSymbol, and the cast in the next check relies on that; any
                            // other representation value takes the name-based branch below.
                            symbolFunction = design == null ? SceneRepresentation.ButtonWithSymbol : (SceneRepresentation)Enum.Parse(typeof(SceneRepresentation), design.Value);

                            // create the channels symbols based in buttons position
                            if ((SceneRepresentation)symbolFunction == SceneRepresentation.ButtonWithSymbol)
                            {
                                // The layout defaults to a single centred button. It is stored on
                                // the screen because UpdateRepresentation places scene buttons by
                                // screen.ButtonPositionExt, not by anything on the channels.
                                var position = sceneButtonPosition == null ? ScreenButtonPositionExt.OntButtonCentered : (ScreenButtonPositionExt)Enum.Parse(typeof(ScreenButtonPositionExt), sceneButtonPosition.Value);
                                screen.ButtonPositionExt = position;

                                // All four entries are built up front and share the channel's name
                                // as Id; how many are actually added depends on the layout below.
                                var channel1 = new MultitouchChannel { Id = channel.Name, PresetId = presetValue, ScreenDesign = (SceneRepresentation)symbolFunction };
                                var channel2 = new MultitouchChannel { Id = channel.Name, PresetId = presetValue, ScreenDesign = (SceneRepresentation)symbolFunction };
                                var channel3 = new MultitouchChannel { Id = channel.Name, PresetId = presetValue, ScreenDesign = (SceneRepresentation)symbolFunction };
                                var channel4 = new MultitouchChannel { Id = channel.Name, PresetId = presetValue, ScreenDesign = (SceneRepresentation)symbolFunction };

                                // Symbol parameters are numbered 1 to 4, one per button slot.
                                var modeSymbol1 = parameters.FirstOrDefault(p => p.Definition.Id == "Which_function_symbol_do_you_use-1");
                                var modeSymbol2 = parameters.FirstOrDefault(p => p.Definition.Id == "Which_function_symbol_do_you_use-2");
                                var modeSymbol3 = parameters.FirstOrDefault(p => p.Definition.Id == "Which_function_symbol_do_you_use-3");
                                var modeSymbol4 = parameters.FirstOrDefault(p => p.Definition.Id == "Which_function_symbol_do_you_use-4");


                                // Each button falls back to the symbol matching its slot number,
                                // so an unconfigured screen shows One, Two, Three and Four in
                                // order.
                                channel1.SymbolFunction = modeSymbol1 == null ? FunctionSymbolScene.One : (Multitouch.FunctionSymbolScene)Enum.Parse(typeof(Multitouch.FunctionSymbolScene), modeSymbol1.Value);
                                channel2.SymbolFunction = modeSymbol2 == null ? FunctionSymbolScene.Two : (Multitouch.FunctionSymbolScene)Enum.Parse(typeof(Multitouch.FunctionSymbolScene), modeSymbol2.Value);
                                channel3.SymbolFunction = modeSymbol3 == null ? FunctionSymbolScene.Three : (Multitouch.FunctionSymbolScene)Enum.Parse(typeof(Multitouch.FunctionSymbolScene), modeSymbol3.Value);
                                channel4.SymbolFunction = modeSymbol4 == null ? FunctionSymbolScene.Four : (Multitouch.FunctionSymbolScene)Enum.Parse(typeof(Multitouch.FunctionSymbolScene), modeSymbol4.Value);

                                // The first button is added for every layout; the switch then adds
                                // the rest so the channel count equals the layout's button count:
                                // 1 for centred, 2 for both two-button layouts, 3 for the four
                                // three-button layouts and 4 for FourButtons. UpdateRepresentation
                                // places icons in this list order, so the order here fixes which
                                // slot each symbol lands in.
                                screen.Channels.Add(channel1);
                                // A layout value with no case here leaves only the first button.
                                switch (position)
                                {
                                    case ScreenButtonPositionExt.OntButtonCentered:
                                        break;
                                    case ScreenButtonPositionExt.TwoButtonsVertical:
                                    case ScreenButtonPositionExt.TwoButtonsHorizontal:
                                        screen.Channels.Add(channel2);
                                        break;
                                    case ScreenButtonPositionExt.ThreeButtonsTwoUpperHorizontalOneBottomCentered:
                                    case ScreenButtonPositionExt.ThreeButtonsOneUpperCentered2BottomHorizontal:
                                    case ScreenButtonPositionExt.ThreeButtonsTwoLeftVerticalOneRightCentered:
                                    case ScreenButtonPositionExt.ThreeButtonsOneLeftCenteredTwoRightVertical:
                                        screen.Channels.Add(channel2);
                                        screen.Channels.Add(channel3);
                                        break;
                                    case ScreenButtonPositionExt.FourButtons:
                                        screen.Channels.Add(channel2);
                                        screen.Channels.Add(channel3);
                                        screen.Channels.Add(channel4);
                                        break;
                                }
                            }
                            // Create two channel function for name based design
                            else
                            {
                                // Name-based scenes get exactly three entries from scene name
                                // parameters 1 to 3, independent of any button layout; a missing
                                // name becomes an empty string.
                                var modeChannelName1 = parameters.FirstOrDefault(p => p.Definition.Id == "Scene_name_(1-8_characters)-1");
                                var modeChannelName2 = parameters.FirstOrDefault(p => p.Definition.Id == "Scene_name_(1-8_characters)-2");
                                var modeChannelName3 = parameters.FirstOrDefault(p => p.Definition.Id == "Scene_name_(1-8_characters)-3");

                                string channelName1 = modeChannelName1 == null ? string.Empty : modeChannelName1.Value;
                                string channelName2 = modeChannelName2 == null ? string.Empty : modeChannelName2.Value;
                                string channelName3 = modeChannelName3 == null ? string.Empty : modeChannelName3.Value;

                                // Here the entry Id holds the scene name text, which
                                // UpdateRepresentation later copies into TopScene, MiddleScene and
                                // BottomScene.
                                var channelNameScene1 = new MultitouchChannel { Id = channelName1, PresetId = presetValue, ScreenDesign = (SceneRepresentation)symbolFunction };
                                var channelNameScene2 = new MultitouchChannel { Id = channelName2, PresetId = presetValue, ScreenDesign = (SceneRepresentation)symbolFunction };
                                var channelNameScene3 = new MultitouchChannel { Id = channelName3, PresetId = presetValue, ScreenDesign = (SceneRepresentation)symbolFunction };

                                screen.Channels.Add(channelNameScene1);
                                screen.Channels.Add(channelNameScene2);
                                screen.Channels.Add(channelNameScene3);
                            }

                            break;
                    }

                    // Scene entries were already added inside the switch, so only other presets
                    // add the single channel here, carrying whatever design and symbol the switch
                    // found.
                    if (presetValue != "scene")
                    {
                        multitouchChannel.ScreenDesign = symbolFunction;
                        multitouchChannel.SymbolType = symbolType;
                        screen.Channels.Add(multitouchChannel);
                    }
                    break;
                }

                // Two-function screens need exactly two channels, each with its own preset; their
                // order becomes left and right in UpdateRepresentation.
                case ScreenType.TwoFunctions:

                    if (channels.Count != 2)
                    {
                        return null;
                    }

                    // Each channel is resolved like the single-function case, but with
                    // Multitouch.GetPresetFromValue2Functions as fallback translator and only a
                    // symbol type, no design.
                    foreach (var c in channels)
                    {
                        var channel2Functions = c.Function.GetParameters(true).Where(p => p.Definition != null).ToList();

                        string presetValueChannel = null;

                        if (c.Function.Preset != null)
                        {
                            presetValueChannel = c.Function.Preset.Id;
                        }
                        else
                        {
                            var parameterPresetChannel = channel2Functions.FirstOrDefault(p => p.Definition.Id == "Function");
                            if (parameterPresetChannel != null)
                            {
                                presetValueChannel = Multitouch.GetPresetFromValue2Functions(parameterPresetChannel.Value);
                            }
                        }

                        // If the second channel has no usable preset, the first one is already in
                        // the list when the screen returns flagged NoPreviewAvailable;
                        // UpdateScreens then skips drawing, so that partly filled list is never
                        // rendered.
                        if (string.IsNullOrEmpty(presetValueChannel))
                        {
                            screen.NoPreviewAvailable = true;
                            return screen;
                        }

                        // Built before the symbol is known; the symbol type is attached after the
                        // switch.
                        var multitouchChannel2Functions = new MultitouchChannel { Id = c.Name, PresetId = presetValueChannel };

                        object symbolType = null;
                        // Switch, dimming and locking presets all store a FunctionSymbolSw, each
                        // from its own parameter and defaulting to Table; dimming here stores no
                        // design, unlike the single-function case.
                        switch (presetValueChannel)
                        {
                            case "toggle-switch":
                            case "switch-on":
                            case "switch-off":
                            case "switch-onoff":
                                var switchSymbol = channel2Functions.FirstOrDefault(p => p.Definition.Id == "Which_function_symbol_do_you_use-sw");
                                symbolType = switchSymbol == null ? FunctionSymbolSw.Table : (Multitouch.FunctionSymbolSw)Enum.Parse(typeof(Multitouch.FunctionSymbolSw), switchSymbol.Value);
                                break;
                            case "dimming":
                                var dimmingSymbol= channel2Functions.FirstOrDefault(p => p.Definition.Id == "Which_function_symbol_do_you_use-dim");
                                symbolType = dimmingSymbol == null ? FunctionSymbolSw.Table : (Multitouch.FunctionSymbolSw)Enum.Parse(typeof(Multitouch.FunctionSymbolSw), dimmingSymbol.Value);
                                break;
                            case "pb_lck_toggle":
                                var lockingSymbol = channel2Functions.FirstOrDefault(p => p.Definition.Id == "Which_function_symbol_do_you_use-sw");
                                symbolType = lockingSymbol == null ? FunctionSymbolSw.Table : (Multitouch.FunctionSymbolSw)Enum.Parse(typeof(Multitouch.FunctionSymbolSw), lockingSymbol.Value);
                                break;
                            // slat-position and any preset without a case keep a null symbol type;
                            // UpdateRepresentation draws fixed images for slat-position.
                            case "slat-position":
                                break;
                        }
                        // Set after the switch so each channel gets its value, possibly null,
                        // before being appended in input order.
                        multitouchChannel2Functions.SymbolType = symbolType;
                        screen.Channels.Add(multitouchChannel2Functions);
                    }
                    break;

                // The extended type accepts any number of channels; the layout comes from the
                // extra string passed by UpdateScreens rather than from the channels.
                case ScreenType.OneFourFunctionsExt:

                    // extra has to name a ScreenButtonPositionExt member, or Enum.Parse throws
                    // ArgumentException. The layout is stored on the screen because
                    // UpdateRepresentation places one icon per channel by it, in list order.
                    var buttonPositionExt = (ScreenButtonPositionExt)Enum.Parse(typeof(ScreenButtonPositionExt), extra);
                    screen.ButtonPositionExt = buttonPositionExt;

                    // Each channel resolves its preset as before, with
                    // Multitouch.GetPresetFromValue14Functions as fallback, and gets an edge
                    // symbol plus a symbol type.
                    foreach (var c in channels)
                    {
                        var channelExtP = c.Function.GetParameters(true).Where(p => p.Definition != null).ToList();

                        string presetValueChannelExtp = null;

                        if (c.Function.Preset != null)
                        {
                            presetValueChannelExtp = c.Function.Preset.Id;
                        }
                        else
                        {
                            var parameterPresetChannelExtp = channelExtP.FirstOrDefault(p => p.Definition.Id == "Function");
                            if (parameterPresetChannelExtp != null)
                            {
                                presetValueChannelExtp = Multitouch.GetPresetFromValue14Functions(parameterPresetChannelExtp.Value);
                            }
                        }

                        // As in the other types, one unresolved preset returns the screen flagged
                        // NoPreviewAvailable, keeping the channels appended so far.
                        if (string.IsNullOrEmpty(presetValueChannelExtp))
                        {
                            screen.NoPreviewAvailable = true;
                            return screen;
                        }

                        var multitouchChannelExt = new MultitouchChannel { Id = c.Name, PresetId = presetValueChannelExtp };

                        // Each preset group reads a function-symbol and a symbol-type parameter
                        // with its own suffix (-sw, -edges, -dim, -blind, -scene or -toggle),
                        // defaulting to NightLight and SymbolWithBackground. UpdateRepresentation
                        // unboxes both values as FunctionSymbolEdge and FunctionSymbolTypeEdge for
                        // every channel of this type, so each channel's preset has to fall into
                        // one of these groups for drawing to succeed.
                        object symbolFunction = null;
                        object symbolType = null;
                        switch (presetValueChannelExtp)
                        {
                            case "pb_oo_on":
                            case "pb_oo_off":
                            case "pb_hm":
                                var oooff2FunctionSymbol = channelExtP.FirstOrDefault(p => p.Definition.Id == "Which_function_symbol_do_you_use-sw");
                                var oooff2SymbolType = channelExtP.FirstOrDefault(p => p.Definition.Id == "Which_symbol_type_do_you_use-sw");
                                symbolFunction = oooff2FunctionSymbol == null ? FunctionSymbolEdge.NightLight : (Multitouch.FunctionSymbolEdge)Enum.Parse(typeof(Multitouch.FunctionSymbolEdge), oooff2FunctionSymbol.Value);
                                symbolType = oooff2SymbolType == null ? FunctionSymbolTypeEdge.SymbolWithBackground : (Multitouch.FunctionSymbolTypeEdge)Enum.Parse(typeof(Multitouch.FunctionSymbolTypeEdge), oooff2SymbolType.Value);
                                break;
                            case "pb_oo_onoff":
                            case "pb_oo_offon":
                                var oooff2EdgeFunctionSymbol = channelExtP.FirstOrDefault(p => p.Definition.Id == "Which_function_symbol_do_you_use-edges");
                                var oooff2EdgeSymbolType = channelExtP.FirstOrDefault(p => p.Definition.Id == "Which_symbol_type_do_you_use-edges");
                                symbolFunction = oooff2EdgeFunctionSymbol == null ? FunctionSymbolEdge.NightLight : (Multitouch.FunctionSymbolEdge)Enum.Parse(typeof(Multitouch.FunctionSymbolEdge), oooff2EdgeFunctionSymbol.Value);
                                symbolType = oooff2EdgeSymbolType == null ? FunctionSymbolTypeEdge.SymbolWithBackground : (Multitouch.FunctionSymbolTypeEdge)Enum.Parse(typeof(Multitouch.FunctionSymbolTypeEdge), oooff2EdgeSymbolType.Value);
                                break;
                            case "pb_dim_toggle":
                            case "pb_dim_inc":
                            case "pb_dim_dec":
                                var dimmingFunctionSymbol = channelExtP.FirstOrDefault(p => p.Definition.Id == "Which_function_symbol_do_you_use-dim");
                                var dimmingSymbolType = channelExtP.FirstOrDefault(p => p.Definition.Id == "Which_symbol_type_do_you_use-dim");
                                symbolFunction = dimmingFunctionSymbol == null ? FunctionSymbolEdge.NightLight : (Multitouch.FunctionSymbolEdge)Enum.Parse(typeof(Multitouch.FunctionSymbolEdge), dimmingFunctionSymbol.Value);
                                symbolType = dimmingSymbolType == null ? FunctionSymbolTypeEdge.SymbolWithBackground : (Multitouch.FunctionSymbolTypeEdge)Enum.Parse(typeof(Multitouch.FunctionSymbolTypeEdge), dimmingSymbolType.Value);
                                break;
                            case "pb_blind_toggle":
                            case "pb_blind_up":
                            case "pb_blind_down":
                                var blindShutterSwitchFunctionSymbol = channelExtP.FirstOrDefault(p => p.Definition.Id == "Which_function_symbol_do_you_use-blind");
                                var blindShutterSwitchSymbolType = channelExtP.FirstOrDefault(p => p.Definition.Id == "Which_symbol_type_do_you_use-blind");
                                symbolFunction = blindShutterSwitchFunctionSymbol == null ? FunctionSymbolEdge.NightLight : (Multitouch.FunctionSymbolEdge)Enum.Parse(typeof(Multitouch.FunctionSymbolEdge), blindShutterSwitchFunctionSymbol.Value);
                                symbolType = blindShutterSwitchSymbolType == null ? FunctionSymbolTypeEdge.SymbolWithBackground : (Multitouch.FunctionSymbolTypeEdge)Enum.Parse(typeof(Multitouch.FunctionSymbolTypeEdge), blindShutterSwitchSymbolType.Value);
                                break;
                            case "pb_scene":
                                var sceneSwitchFunctionSymbol = channelExtP.FirstOrDefault(p => p.Definition.Id == "Which_function_symbol_do_you_use-scene");
                                var sceneSwitchSymbolType = channelExtP.FirstOrDefault(p => p.Definition.Id == "Which_symbol_type_do_you_use-scene");
                                symbolFunction = sceneSwitchFunctionSymbol == null ? FunctionSymbolEdge.NightLight : (Multitouch.FunctionSymbolEdge)Enum.Parse(typeof(Multitouch.FunctionSymbolEdge), sceneSwitchFunctionSymbol.Value);
                                symbolType = sceneSwitchSymbolType == null ? FunctionSymbolTypeEdge.SymbolWithBackground : (Multitouch.FunctionSymbolTypeEdge)Enum.Parse(typeof(Multitouch.FunctionSymbolTypeEdge), sceneSwitchSymbolType.Value);
                                break;
                            // pb_lck_toggle reads the -toggle parameters here, while the single-
                            // and two-function types read the -sw parameter for the same preset.
                            case "pb_oo_toggle":
                            case "pb_lck_toggle":
                            case "pb_auto_toggle":
                            case "pb_lv_toggle":
                                var switchFunctionSymbol = channelExtP.FirstOrDefault(p => p.Definition.Id == "Which_function_symbol_do_you_use-toggle");
                                var switchSymbolType = channelExtP.FirstOrDefault(p => p.Definition.Id == "Which_symbol_type_do_you_use-toggle");
                                symbolFunction = switchFunctionSymbol == null ? FunctionSymbolEdge.NightLight : (Multitouch.FunctionSymbolEdge)Enum.Parse(typeof(Multitouch.FunctionSymbolEdge), switchFunctionSymbol.Value);
                                symbolType = switchSymbolType == null ? FunctionSymbolTypeEdge.SymbolWithBackground : (Multitouch.FunctionSymbolTypeEdge)Enum.Parse(typeof(Multitouch.FunctionSymbolTypeEdge), switchSymbolType.Value);
                                break;
                            
                        }

                        // SymbolType keeps the edge style and SymbolFunction the edge symbol; both
                        // are boxed enums that UpdateRepresentation casts back.
                        multitouchChannelExt.SymbolType = symbolType;
                        multitouchChannelExt.SymbolFunction = symbolFunction;
                        screen.Channels.Add(multitouchChannelExt);
                    }
                    break;
                // extra has to name a FunctionDesign member. Only the first thermostat channel is
                // used, even when several matched.
                case ScreenType.RoomTemperature:
                    var designType = (Multitouch.FunctionDesign)Enum.Parse(typeof(Multitouch.FunctionDesign), extra);
                    var thermostatViewModel = channels.First();
                    // The Use_fan value is compared as text: any value other than "0" counts as
                    // using a fan, so "1" turns it on.
                    var fanUsedParameter = thermostatViewModel.Function.GetParameter("Use_fan", true);
                    var useFan = fanUsedParameter.Value != "0";
                    // The design goes into ScreenDesign and the fan flag into SymbolFunction as a
                    // boxed bool, which UpdateRepresentation casts back with (bool).
                    var multitouchChannelThermostat = new MultitouchChannel { Id = thermostatViewModel.Name, ScreenDesign = designType, SymbolFunction = useFan };
                    screen.Channels.Add(multitouchChannelThermostat);
                    break;
                // Settings screens are built with no channels, and UpdateRepresentation draws
                // nothing for them, so they are listed with only a name.
                case ScreenType.Settings:
                    break;
                default:
                    // Any other ScreenType throws, which propagates out of UpdateScreens and the
                    // constructor.
                    throw new ArgumentOutOfRangeException("screenType", screenType, null);
            }

            // Reached once the channel list is complete; NoPreviewAvailable is not touched on this
            // path.
            return screen;
        }

        /// <summary>
        /// Updates the screen representation.
        /// </summary>
        /// <param name="screen">The screen.</param>
        private void UpdateRepresentation(MultitouchScreen screen)
        {
            // Fills a screen's icon slots, backgrounds and sub-screens from the channels
            // GenerateMultitouchScreen attached, choosing by screen type and then by preset or
            // design. Slots are Top, Middle and Bottom crossed with Left, Middle and Right, plus
            // CenterIcon; each MultitouchChannelRender bundles an image, stroke and icon brushes
            // and ellipse and symbol sizes from Multitouch. It depends on
            // GenerateMultitouchScreen's rules: a single-function screen has at least one channel,
            // and each stored enum matches the cast used here for its preset.
            var screenType = screen.ScreenType;
            switch (screenType)
            {
                // The first channel decides the drawing; for a scene it stands for all entries,
                // since they share one ScreenDesign.
                case ScreenType.OneFunction:

                    var channel = screen.Channels.First();

                    var preset = channel.PresetId;

                    // Presets with no case here leave every slot empty.
                    switch (preset)
                    {
                        case "toggle-switch":
                        case "switch-on":
                        case "switch-onoff":
                        case "pb_lck_toggle":

                            // Off state at large size picks the large OFF image of the configured
                            // FunctionSymbolSw, in grey on a black stroke; the cast works because
                            // GenerateMultitouchScreen stored a FunctionSymbolSw for these
                            // presets.
                            screen.CenterIcon = new MultitouchChannelRender
                            {
                                Icon = GetIconFromSwEnum((FunctionSymbolSw)channel.SymbolType, FunctionState.Off, FunctionSize.Large),
                                Stroke = Multitouch.BlackBrush,
                                IconBrush = Multitouch.GreyBrush,
                                EllipseSize = Multitouch.LargeEllipseSize,
                                IconSize = Multitouch.LargeSymbolSize
                            };
                            break;
                        // switch-off inverts the switch look: FunctionState.On and a white icon
                        // brush on the same black stroke.
                        case "switch-off":
                            screen.CenterIcon = new MultitouchChannelRender
                            {
                                Icon = GetIconFromSwEnum((FunctionSymbolSw)channel.SymbolType, FunctionState.On, FunctionSize.Large),
                                Stroke = Multitouch.BlackBrush,
                                IconBrush = Multitouch.WhiteBrush,
                                EllipseSize = Multitouch.LargeEllipseSize,
                                IconSize = Multitouch.LargeSymbolSize
                            };

                            break;

                        // ScreenDesign holds a FunctionDesign for dimming; a design other than
                        // Vertical and Rotary draws nothing.
                        case "dimming":
                            switch ((FunctionDesign)channel.ScreenDesign)
                            {
                                // Vertical dimming draws a small symbol at the bottom of the
                                // middle column over a vertical track background.
                                case FunctionDesign.Vertical:
                                    // Create item
                                    screen.BottomMiddleIcon = new MultitouchChannelRender
                                    {
                                        Icon = GetIconFromSwEnum((FunctionSymbolSw)channel.SymbolType, FunctionState.Off, FunctionSize.Small),
                                        Stroke = Multitouch.BlackBrush,
                                        IconBrush = Multitouch.GreyBrush,
                                        EllipseSize = Multitouch.SmallEllipseSize,
                                        IconSize = Multitouch.SmallSymbolSize
                                    };

                                    // Create backgrounds
                                    screen.VerticalMiddleBackground = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.VVERTGRE);
                                    break;
                                // Rotary dimming draws the large symbol in the centre over a large
                                // circle background.
                                case FunctionDesign.Rotary:
                                    // Create item
                                    screen.CenterIcon = new MultitouchChannelRender
                                    {
                                        Icon = GetIconFromSwEnum((FunctionSymbolSw)channel.SymbolType, FunctionState.Off, FunctionSize.Large),
                                        Stroke = Multitouch.BlackBrush,
                                        IconBrush = Multitouch.GreyBrush,
                                        EllipseSize = Multitouch.LargeEllipseSize,
                                        IconSize = Multitouch.LargeSymbolSize
                                    };
                                    // Create backgrounds
                                    screen.CircleMiddleBackground = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.VCIRGREYLG);
                                    break;
                            }
                            break;

                        // Blind screens show fixed images rather than configured symbols: two
                        // small icons over left and right vertical tracks for Vertical, a large
                        // centre icon in a circle for Rotary.
                        case "blind":

                            switch ((FunctionDesign)channel.ScreenDesign)
                            {
                                case FunctionDesign.Vertical:
                                    // Create item 

                                    // Top icon generation
                                    screen.TopLeftIcon = new MultitouchChannelRender
                                    {
                                        Icon = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.SMALL_HEIGHT4),
                                        Stroke = Multitouch.BlackBrush,
                                        IconBrush = Multitouch.GreenBrush,
                                        EllipseSize = Multitouch.SmallEllipseSize,
                                        IconSize = Multitouch.SmallSymbolSize
                                    };

                                    // Create backgrounds
                                    screen.VerticalLeftBackground = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.VVERTGRE);

                                    // Top icon generation
                                    screen.TopRightIcon = new MultitouchChannelRender
                                    {
                                        Icon = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.SMALL_SLATS0),
                                        Stroke = Multitouch.BlackBrush,
                                        IconBrush = Multitouch.GreenBrush,
                                        EllipseSize = Multitouch.SmallEllipseSize,
                                        IconSize = Multitouch.SmallSymbolSize
                                    };

                                    // Create backgrounds
                                    screen.VerticalRightBackground = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.VVERTGRE);


                                    break;

                                // Only this rotary blind case and room temperature screens get
                                // SubScreens, which DisplaySubScreenExecute lists when switching
                                // to sub-screen display.
                                case FunctionDesign.Rotary:
                                    // Create item
                                    screen.CenterIcon = new MultitouchChannelRender
                                    {
                                        Icon = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.LARGE_HEIGHT0),
                                        Stroke = Multitouch.BlackBrush,
                                        IconBrush = Multitouch.WhiteBrush,
                                        EllipseSize = Multitouch.LargeEllipseSize,
                                        IconSize = Multitouch.LargeSymbolSize
                                    };
                                    // Create backgrounds
                                    screen.CircleMiddleBackground = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.VCIRGREYLG);

                                    // Create subscreen
                                    screen.SubScreens = new ObservableCollection<MultitouchScreen>();

                                    // The single sub-screen copies the parent's name, which is why
                                    // UpdateScreens names the screen before calling this method,
                                    // and points back through ParentScreen so
                                    // DisplaySubScreenExecute can return to the parent.
                                    var subScreen = new MultitouchScreen
                                    {
                                        Name = screen.Name,
                                        ParentScreen = screen,
                                        CircleMiddleBackground = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.VCIRGREYHALF),
                                        CenterIcon = new MultitouchChannelRender
                                        {
                                            Icon = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.LARGE_SLATS0),
                                            Stroke = Multitouch.BlackBrush,
                                            IconBrush = Multitouch.BlackBrush,
                                            EllipseSize = Multitouch.SmallEllipseSize,
                                            IconSize = Multitouch.SmallSymbolSize
                                        }
                                    };
                                    screen.SubScreens.Add(subScreen);
                                    break;
                            }
                            break;

                        // Shutter screens use one column: a small height icon over the middle
                        // track for Vertical, or a large height icon in a circle for Rotary, with
                        // no sub-screen.
                        case "shutter":

                            switch ((FunctionDesign)channel.ScreenDesign)
                            {
                                case FunctionDesign.Vertical:
                                    // Create item 

                                    // Top icon generation
                                    screen.TopMiddleIcon = new MultitouchChannelRender
                                    {
                                        Icon = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.SMALL_HEIGHT4),
                                        Stroke = Multitouch.BlackBrush,
                                        IconBrush = Multitouch.GreenBrush,
                                        EllipseSize = Multitouch.SmallEllipseSize,
                                        IconSize = Multitouch.SmallSymbolSize
                                    };

                                    // Create backgrounds
                                    screen.VerticalMiddleBackground = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.VVERTGRE);

                                    break;

                                case FunctionDesign.Rotary:
                                    // Create item
                                    screen.CenterIcon = new MultitouchChannelRender
                                    {
                                        Icon = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.LARGE_HEIGHT4),
                                        Stroke = Multitouch.BlackBrush,
                                        IconBrush = Multitouch.WhiteBrush,
                                        EllipseSize = Multitouch.LargeEllipseSize,
                                        IconSize = Multitouch.LargeSymbolSize
                                    };
                                    // Create backgrounds
                                    screen.CircleMiddleBackground = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.VCIRGREYLG);
                                    break;
                            }
                            break;

                        // shutter-secure reads neither design nor symbol and draws two fixed small
                        // icons, top and bottom of the middle column, with a white stroke and
                        // black icon brush.
                        case "shutter-secure":
                            // Top icon generation
                            screen.TopMiddleIcon = new MultitouchChannelRender
                            {
                                Icon = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.SMALL_HEIGHT4B),
                                Stroke = Multitouch.WhiteBrush,
                                IconBrush = Multitouch.BlackBrush,
                                EllipseSize = Multitouch.SmallEllipseSize,
                                IconSize = Multitouch.SmallSymbolSize
                            };

                            // Bottom icon generation
                            screen.BottomMiddleIcon = new MultitouchChannelRender
                            {
                                Icon = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.SMALL_HEIGHT0B),
                                Stroke = Multitouch.WhiteBrush,
                                IconBrush = Multitouch.BlackBrush,
                                EllipseSize = Multitouch.SmallEllipseSize,
                                IconSize = Multitouch.SmallSymbolSize
                            };

                            break;

                        // The cast relies on GenerateMultitouchScreen storing a
                        // SceneRepresentation on scene channels; other representation values draw
                        // nothing.
                        case "scene":
                            var representationType = (SceneRepresentation)channel.ScreenDesign;
                            switch (representationType)
                            {
                                // Name-based scenes copy the first three entry Ids, which hold the
                                // scene names, into TopScene, MiddleScene and BottomScene;
                                // GenerateMultitouchScreen creates exactly three entries for this
                                // representation.
                                case SceneRepresentation.ButtonWithText:

                                    var channelIndex = 0;
                                    foreach (var sceneChannel in screen.Channels)
                                    {
                                        if (channelIndex == 0)
                                        {
                                            screen.TopScene = sceneChannel.Id;
                                        }
                                        if (channelIndex == 1)
                                        {
                                            screen.MiddleScene = sceneChannel.Id;
                                        }
                                        if (channelIndex == 2)
                                        {
                                            screen.BottomScene = sceneChannel.Id;
                                        }
                                        channelIndex++;
                                    }
                                    break;
                                case SceneRepresentation.ButtonWithSymbol:

                                    
                                    // GenerateMultitouchScreen saved this layout and added exactly
                                    // as many channels as it has buttons, so buttonIndex stays
                                    // within the slots the layout uses.
                                    var position = screen.ButtonPositionExt;
                                    var buttonIndex = 0;
                                    foreach (var sceneChannel in screen.Channels)
                                    {
                                        // Scene buttons are always drawn in the indication-ring
                                        // style, so the comparisons below pick a white stroke and
                                        // black icon brush; the image comes from each channel's
                                        // FunctionSymbolScene.
                                        var type = FunctionSymbolTypeEdge.SymbolWithIndicationRing;
                                        var multitouchChanel = new MultitouchChannelRender
                                        {
                                            Icon = GetIconFromSceneEnum((FunctionSymbolScene)sceneChannel.SymbolFunction),
                                            Stroke = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Multitouch.BlackBrush : Multitouch.WhiteBrush,
                                            IconBrush = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Multitouch.GreyBrush : Multitouch.BlackBrush,
                                            EllipseSize = Multitouch.SmallEllipseSize,
                                            IconSize = Multitouch.SmallSymbolSize
                                        };
                                        // Slot order per layout: centred uses CenterIcon; two
                                        // vertical goes top then bottom of the middle column; two
                                        // horizontal goes left then right of the middle row; each
                                        // three-button layout fills slots in the order its name
                                        // lists them; FourButtons fills the left column top to
                                        // bottom, then the right column. Example: with FourButtons
                                        // the third channel lands in TopRightIcon. A layout with
                                        // no case throws ArgumentOutOfRangeException.
                                        switch (position)
                                        {
                                            case ScreenButtonPositionExt.OntButtonCentered:
                                                screen.CenterIcon = multitouchChanel;
                                                break;
                                            case ScreenButtonPositionExt.TwoButtonsVertical:
                                                if (buttonIndex == 0)
                                                {
                                                    screen.TopMiddleIcon = multitouchChanel;
                                                }
                                                else
                                                {
                                                    screen.BottomMiddleIcon = multitouchChanel;
                                                }
                                                break;
                                            case ScreenButtonPositionExt.TwoButtonsHorizontal:
                                                if (buttonIndex == 0)
                                                {
                                                    screen.MiddleLeftIcon = multitouchChanel;
                                                }
                                                else
                                                {
                                                    screen.MiddleRightIcon = multitouchChanel;
                                                }
                                                break;
                                            case ScreenButtonPositionExt.ThreeButtonsTwoUpperHorizontalOneBottomCentered:
                                                if (buttonIndex == 0)
                                                {
                                                    screen.TopLeftIcon = multitouchChanel;
                                                }
                                                else if (buttonIndex == 1)
                                                {
                                                    screen.TopRightIcon = multitouchChanel;
                                                }
                                                else
                                                {
                                                    screen.BottomMiddleIcon = multitouchChanel;
                                                }
                                                break;
                                            case ScreenButtonPositionExt.ThreeButtonsOneUpperCentered2BottomHorizontal:
                                                if (buttonIndex == 0)
                                                {
                                                    screen.TopMiddleIcon = multitouchChanel;
                                                }
                                                else if (buttonIndex == 1)
                                                {
                                                    screen.BottomLeftIcon = multitouchChanel;
                                                }
                                                else
                                                {
                                                    screen.BottomRightIcom = multitouchChanel;
                                                }
                                                break;
                                            case ScreenButtonPositionExt.ThreeButtonsTwoLeftVerticalOneRightCentered:
                                                if (buttonIndex == 0)
                                                {
                                                    screen.TopLeftIcon = multitouchChanel;
                                                }
                                                else if (buttonIndex == 1)
                                                {
                                                    screen.BottomLeftIcon = multitouchChanel;
                                                }
                                                else
                                                {
                                                    screen.MiddleRightIcon = multitouchChanel;
                                                }
                                                break;
                                            case ScreenButtonPositionExt.ThreeButtonsOneLeftCenteredTwoRightVertical:
                                                if (buttonIndex == 0)
                                                {
                                                    screen.MiddleLeftIcon = multitouchChanel;
                                                }
                                                else if (buttonIndex == 1)
                                                {
                                                    screen.TopRightIcon = multitouchChanel;
                                                }
                                                else
                                                {
                                                    screen.BottomRightIcom = multitouchChanel;
                                                }
                                                break;
                                            case ScreenButtonPositionExt.FourButtons:
                                                if (buttonIndex == 0)
                                                {
                                                    screen.TopLeftIcon = multitouchChanel;
                                                }
                                                else if (buttonIndex == 1)
                                                {
                                                    screen.BottomLeftIcon = multitouchChanel;
                                                }
                                                else if (buttonIndex == 2)
                                                {
                                                    screen.TopRightIcon = multitouchChanel;
                                                }
                                                else
                                                {
                                                    screen.BottomRightIcom = multitouchChanel;
                                                }
                                                break;
                                            default:
                                                throw new ArgumentOutOfRangeException();
                                        }
                                        buttonIndex++;
                                    }
                                    break;
                            }

                            break;
                    }
                    break;
                // Two-function screens split sides by channel order: channel 0 fills left-side
                // slots, channel 1 right-side slots. Which rows are used depends on each channel's
                // preset, so two different presets can occupy different rows.
                case ScreenType.TwoFunctions:
                    var channelIndex2Commands = 0;
                    foreach (var multitouchChannel in screen.Channels)
                    {
                        // preset is the variable declared in the single-function section; a C#
                        // switch block is one scope, so the name is reused and assigned here
                        // before it is read.
                        preset = multitouchChannel.PresetId;

                        switch (preset)
                        {
                            case "toggle-switch":
                            case "switch-on":
                            case "switch-onoff":
                            case "pb_lck_toggle":

                                // Create item
                                var tempItemCommand11 = new MultitouchChannelRender
                                {
                                    Icon = GetIconFromSwEnum((FunctionSymbolSw)multitouchChannel.SymbolType, FunctionState.Off, FunctionSize.Small),
                                    Stroke = Multitouch.BlackBrush,
                                    IconBrush = Multitouch.GreyBrush,
                                    EllipseSize = Multitouch.SmallEllipseSize,
                                    IconSize = Multitouch.SmallSymbolSize
                                };

                                // Plain switches sit in the middle row, left for the first channel
                                // and right for the second, in grey with the Off image.
                                if (channelIndex2Commands == 0)
                                {
                                    screen.MiddleLeftIcon = tempItemCommand11;
                                }
                                else
                                {
                                    screen.MiddleRightIcon = tempItemCommand11;
                                }

                                break;

                            // switch-off uses the On image with a white icon brush in the same
                            // middle-row slots.
                            case "switch-off":
                                // Create item
                                var tempItemCommand12 = new MultitouchChannelRender
                                {
                                    Icon = GetIconFromSwEnum((FunctionSymbolSw)multitouchChannel.SymbolType, FunctionState.On, FunctionSize.Small),
                                    Stroke = Multitouch.BlackBrush,
                                    IconBrush = Multitouch.WhiteBrush,
                                    EllipseSize = Multitouch.SmallEllipseSize,
                                    IconSize = Multitouch.SmallSymbolSize
                                };

                                if (channelIndex2Commands == 0)
                                {
                                    screen.MiddleLeftIcon = tempItemCommand12;
                                }
                                else
                                {
                                    screen.MiddleRightIcon = tempItemCommand12;
                                }
                                break;

                            // Dimming uses the bottom slot of its side plus a vertical track
                            // background on the same side.
                            case "dimming":

                                var tempItemCommand13 = new MultitouchChannelRender
                                {
                                    Icon = GetIconFromSwEnum((FunctionSymbolSw)multitouchChannel.SymbolType, FunctionState.Off, FunctionSize.Small),
                                    Stroke = Multitouch.BlackBrush,
                                    IconBrush = Multitouch.GreyBrush,
                                    EllipseSize = Multitouch.SmallEllipseSize,
                                    IconSize = Multitouch.SmallSymbolSize
                                };
                                // Loaded per dimming channel and assigned to one side only,
                                // matching the icon placed below.
                                var iconBackground13 = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.VVERTGRE);

                                if (channelIndex2Commands == 0)
                                {
                                    screen.BottomLeftIcon = tempItemCommand13;
                                    screen.VerticalLeftBackground = iconBackground13;
                                }
                                else
                                {
                                    screen.BottomRightIcom = tempItemCommand13;
                                    screen.VerticalRightBackground = iconBackground13;
                                }

                                break;
                            // blind-position shows a fixed height icon at the top of its side over
                            // a vertical track background.
                            case "blind-position":
                                // Top icon generation
                                var tempItemCommand13B = new MultitouchChannelRender
                                {
                                    Icon = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.SMALL_HEIGHT4),
                                    Stroke = Multitouch.BlackBrush,
                                    IconBrush = Multitouch.GreenBrush,
                                    EllipseSize = Multitouch.SmallEllipseSize,
                                    IconSize = Multitouch.SmallSymbolSize
                                };

                                // Create backgrounds
                                var iconBackground13B = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.VVERTGRE);

                                if (channelIndex2Commands == 0)
                                {
                                    screen.TopLeftIcon = tempItemCommand13B;
                                    screen.VerticalLeftBackground = iconBackground13B;
                                }
                                else
                                {
                                    screen.TopRightIcon = tempItemCommand13B;
                                    screen.VerticalRightBackground = iconBackground13B;
                                }

                                break;

                            // shutter-secure fills both the top and bottom slots of its side with
                            // fixed height icons and sets no background.
                            case "shutter-secure":
                                // Top icon generation
                                var tempItemCommand14Top = new MultitouchChannelRender
                                {
                                    Icon = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.SMALL_HEIGHT4B),
                                    Stroke = Multitouch.WhiteBrush,
                                    IconBrush = Multitouch.BlackBrush,
                                    EllipseSize = Multitouch.SmallEllipseSize,
                                    IconSize = Multitouch.SmallSymbolSize
                                };

                                // Bottom icon generation
                                var tempItemCommand14Bottom = new MultitouchChannelRender
                                {
                                    Icon = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.SMALL_HEIGHT0B),
                                    Stroke = Multitouch.WhiteBrush,
                                    IconBrush = Multitouch.BlackBrush,
                                    EllipseSize = Multitouch.SmallEllipseSize,
                                    IconSize = Multitouch.SmallSymbolSize
                                };

                                if (channelIndex2Commands == 0)
                                {
                                    screen.TopLeftIcon = tempItemCommand14Top;
                                    screen.BottomLeftIcon = tempItemCommand14Bottom;
                                }
                                else
                                {
                                    screen.TopRightIcon = tempItemCommand14Top;
                                    screen.BottomRightIcom = tempItemCommand14Bottom;
                                }


                                break;

                            // slat-position shows a fixed slat icon at the top of its side over a
                            // vertical track, the same slots blind-position uses.
                            case "slat-position":
                                // Bottom icon generation
                                var iconCommandOneSecure = new MultitouchChannelRender
                                    {
                                        Icon = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.SMALL_SLATS0),
                                        Stroke = Multitouch.BlackBrush,
                                        IconBrush = Multitouch.GreenBrush,
                                        EllipseSize = Multitouch.SmallEllipseSize,
                                        IconSize = Multitouch.SmallSymbolSize
                                    };

                                // Create backgrounds
                                var iconBackgroundCommandOneSecure = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.VVERTGRE);

                                if (channelIndex2Commands == 0)
                                {
                                    screen.TopLeftIcon = iconCommandOneSecure;
                                    screen.VerticalLeftBackground = iconBackgroundCommandOneSecure;
                                }
                                else
                                {
                                    screen.TopRightIcon = iconCommandOneSecure;
                                    screen.VerticalRightBackground = iconBackgroundCommandOneSecure;
                                }

                                break;


                        }
                        // Incremented for every channel, including presets without a case, so the
                        // second channel always maps to the right side.
                        channelIndex2Commands++;
                    }
                    break;
                // Extended screens draw one edge-symbol button per channel, placed by the stored
                // layout with the same slot order as symbol-based scenes. Here the configured
                // FunctionSymbolTypeEdge picks the look: SymbolWithBackground gives a black stroke
                // and grey icon brush, any other type a white stroke and black icon brush.
                case ScreenType.OneFourFunctionsExt:

                    var position2 = screen.ButtonPositionExt;
                    var buttonIndex2 = 0;
                    foreach (var channelExt in screen.Channels)
                    {
                        // Unboxing needs the FunctionSymbolTypeEdge that GenerateMultitouchScreen
                        // stores for every preset in its listed groups.
                        var type = (FunctionSymbolTypeEdge)channelExt.SymbolType;
                        var multitouchChanel = new MultitouchChannelRender
                        {
                            Icon = GetIconFromEdgeEnum((FunctionSymbolEdge)channelExt.SymbolFunction, type),
                            Stroke = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Multitouch.BlackBrush : Multitouch.WhiteBrush,
                            IconBrush = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Multitouch.GreyBrush : Multitouch.BlackBrush,
                            EllipseSize = Multitouch.SmallEllipseSize,
                            IconSize = Multitouch.SmallSymbolSize
                        };
                        // Unlike scene screens, the channel count here is not tied to the layout,
                        // so extra channels keep landing in the layout's last slot and replace its
                        // icon; for example, a third channel on TwoButtonsVertical replaces
                        // BottomMiddleIcon, and on OntButtonCentered the last channel wins.
                        switch (position2)
                        {
                            case ScreenButtonPositionExt.OntButtonCentered:
                                screen.CenterIcon = multitouchChanel;
                                break;
                            case ScreenButtonPositionExt.TwoButtonsVertical:
                                if (buttonIndex2 == 0)
                                {
                                    screen.TopMiddleIcon = multitouchChanel;
                                }
                                else
                                {
                                    screen.BottomMiddleIcon = multitouchChanel;
                                }
                                break;
                            case ScreenButtonPositionExt.TwoButtonsHorizontal:
                                if (buttonIndex2 == 0)
                                {
                                    screen.MiddleLeftIcon = multitouchChanel;
                                }
                                else
                                {
                                    screen.MiddleRightIcon = multitouchChanel;
                                }
                                break;
                            case ScreenButtonPositionExt.ThreeButtonsTwoUpperHorizontalOneBottomCentered:
                                if (buttonIndex2 == 0)
                                {
                                    screen.TopLeftIcon = multitouchChanel;
                                }
                                else if (buttonIndex2 == 1)
                                {
                                    screen.TopRightIcon = multitouchChanel;
                                }
                                else
                                {
                                    screen.BottomMiddleIcon = multitouchChanel;
                                }
                                break;
                            case ScreenButtonPositionExt.ThreeButtonsOneUpperCentered2BottomHorizontal:
                                if (buttonIndex2 == 0)
                                {
                                    screen.TopMiddleIcon = multitouchChanel;
                                }
                                else if (buttonIndex2 == 1)
                                {
                                    screen.BottomLeftIcon = multitouchChanel;
                                }
                                else
                                {
                                    screen.BottomRightIcom = multitouchChanel;
                                }
                                break;
                            case ScreenButtonPositionExt.ThreeButtonsTwoLeftVerticalOneRightCentered:
                                if (buttonIndex2 == 0)
                                {
                                    screen.TopLeftIcon = multitouchChanel;
                                }
                                else if (buttonIndex2 == 1)
                                {
                                    screen.BottomLeftIcon = multitouchChanel;
                                }
                                else
                                {
                                    screen.MiddleRightIcon = multitouchChanel;
                                }
                                break;
                            case ScreenButtonPositionExt.ThreeButtonsOneLeftCenteredTwoRightVertical:
                                if (buttonIndex2 == 0)
                                {
                                    screen.MiddleLeftIcon = multitouchChanel;
                                }
                                else if (buttonIndex2 == 1)
                                {
                                    screen.TopRightIcon = multitouchChanel;
                                }
                                else
                                {
                                    screen.BottomRightIcom = multitouchChanel;
                                }
                                break;
                            case ScreenButtonPositionExt.FourButtons:
                                if (buttonIndex2 == 0)
                                {
                                    screen.TopLeftIcon = multitouchChanel;
                                }
                                else if (buttonIndex2 == 1)
                                {
                                    screen.BottomLeftIcon = multitouchChanel;
                                }
                                else if (buttonIndex2 == 2)
                                {
                                    screen.TopRightIcon = multitouchChanel;
                                }
                                else
                                {
                                    screen.BottomRightIcom = multitouchChanel;
                                }
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        buttonIndex2++;
                    }
                    break;
                // Room temperature screens always get SubScreens: one or two design-specific ones
                // and a final mode screen. Example: Rotary with a fan gives three sub-screens
                // (flat, fan, mode), while Rotary without a fan or Vertical gives two.
                case ScreenType.RoomTemperature:
                    {
                        // Create subscreen
                        screen.SubScreens = new ObservableCollection<MultitouchScreen>();

                        // GenerateMultitouchScreen put one channel on this type, carrying the
                        // design in ScreenDesign and the fan flag as a boxed bool in
                        // SymbolFunction.
                        var channelRoom = screen.Channels.First();
                        var isFanUsed = (bool)channelRoom.SymbolFunction;
                        switch ((FunctionDesign)channelRoom.ScreenDesign)
                        {
                            case (FunctionDesign.Vertical):

                                // These three renders use literal icon sizes 34 and 50 instead of
                                // the Multitouch size constants. The same plus and minus instances
                                // are reused on both sides and in the sub-screen below, so
                                // changing one render object changes it everywhere it is shown.
                                var plusSymbol = new MultitouchChannelRender { Icon = ProductImageHelper.ToBitmapImage( Resources_MultitouchImages.SMALL_PLUSON2), Stroke = Multitouch.WhiteBrush, IconBrush = Multitouch.BlackBrush, IconSize = 34, EllipseSize = Multitouch.SmallEllipseSize };
                                var minusSymbol = new MultitouchChannelRender { Icon = ProductImageHelper.ToBitmapImage( Resources_MultitouchImages.SMALL_MINUSON2), Stroke = Multitouch.WhiteBrush, IconBrush = Multitouch.BlackBrush, IconSize = 34, EllipseSize = Multitouch.SmallEllipseSize };
                                var middleTemperatureSymbol = new MultitouchChannelRender { Icon = ProductImageHelper.ToBitmapImage( Resources_MultitouchImages.MIDDLETEMP), Stroke = Multitouch.BlackBrush, IconBrush = Multitouch.BlackBrush, IconSize = 50, EllipseSize = Multitouch.SmallEllipseSize };

                                // With a fan the temperature controls take the left column and the
                                // right column gets a second plus and minus pair around a fan
                                // icon; without a fan they take the middle column and the centre.
                                if (isFanUsed)
                                {
                                    // Add up and down symbols
                                    screen.TopLeftIcon = plusSymbol;
                                    screen.BottomLeftIcon = minusSymbol;
                                    // Add middle symbol
                                    screen.MiddleLeftIcon = middleTemperatureSymbol;

                                    screen.TopRightIcon = plusSymbol;
                                    screen.BottomRightIcom = minusSymbol;
                                    screen.MiddleRightIcon = new MultitouchChannelRender { Icon = ProductImageHelper.ToBitmapImage( Resources_MultitouchImages.SMALL_FANOFF), Stroke = Multitouch.BlackBrush, IconBrush = Multitouch.BlackBrush, IconSize = Multitouch.SmallSymbolSize, EllipseSize = Multitouch.SmallEllipseSize };
                                }
                                else
                                {
                                    // Add up and down symbols
                                    screen.TopMiddleIcon = plusSymbol;
                                    screen.BottomMiddleIcon = minusSymbol;
                                    // Add middle symbol
                                    screen.CenterIcon = middleTemperatureSymbol;
                                }

                                // Add second screen
                                var subScreenNormal = new MultitouchScreen
                                {
                                    Name = screen.Name,
                                    ParentScreen = screen,
                                    TopMiddleIcon = plusSymbol,
                                    BottomMiddleIcon = minusSymbol,
                                    CenterIcon = new MultitouchChannelRender { Icon = ProductImageHelper.ToBitmapImage( Resources_MultitouchImages.SMALL_TMROFF), Stroke = Multitouch.BlackBrush, IconBrush = Multitouch.BlackBrush, EllipseSize = Multitouch.SmallEllipseSize, IconSize = Multitouch.SmallSymbolSize }
                                };

                                // The Vertical design adds one sub-screen with plus and minus
                                // around a SMALL_TMROFF icon.
                                screen.SubScreens.Add(subScreenNormal);
                                
                                break;

                            // Rotary draws a SMALL_ENEFFON icon bottom right over a circle
                            // background and adds a flat sub-screen with a large icon.
                            case FunctionDesign.Rotary:

                                var fanSymbol = new MultitouchChannelRender { Icon = ProductImageHelper.ToBitmapImage( Resources_MultitouchImages.SMALL_ENEFFON), Stroke = Multitouch.BlackBrush, IconBrush = Multitouch.BlackBrush, IconSize = Multitouch.SmallSymbolSize, EllipseSize = Multitouch.SmallEllipseSize };
                                screen.BottomRightIcom = fanSymbol;
                                screen.CircleMiddleBackground = ProductImageHelper.ToBitmapImage( Resources_MultitouchImages.VCIRHVACGT);

                                var subScreenRotaryFlatten = new MultitouchScreen
                                {
                                    Name = screen.Name,
                                    ParentScreen = screen,
                                    CircleMiddleBackground = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.VCIRGREYLG),
                                    CenterIcon = new MultitouchChannelRender { Icon = ProductImageHelper.ToBitmapImage( Resources_MultitouchImages.LARGE_TMROFF), Stroke = Multitouch.BlackBrush, IconBrush = Multitouch.GreyBrush, IconSize = Multitouch.LargeSymbolSize, EllipseSize = Multitouch.LargeEllipseSize }
                                };
                                screen.SubScreens.Add(subScreenRotaryFlatten);

                                // A fan adds a bottom-left fan icon on the main screen and a
                                // second, fan-specific sub-screen.
                                if (isFanUsed)
                                {
                                    screen.BottomLeftIcon = new MultitouchChannelRender { Icon = ProductImageHelper.ToBitmapImage( Resources_MultitouchImages.SMALL_FANOFF), Stroke = Multitouch.BlackBrush, IconBrush = Multitouch.BlackBrush, IconSize = Multitouch.SmallSymbolSize, EllipseSize = Multitouch.SmallEllipseSize };

                                    var subScreenRotaryFan = new MultitouchScreen
                                    {
                                        Name = screen.Name,
                                        ParentScreen = screen,
                                        CircleMiddleBackground = ProductImageHelper.ToBitmapImage(Resources_MultitouchImages.VCIRFAN),
                                        CenterIcon = new MultitouchChannelRender { Icon = ProductImageHelper.ToBitmapImage( Resources_MultitouchImages.LARGE_FANOFF), Stroke = Multitouch.BlackBrush, IconBrush = Multitouch.GreyBrush, EllipseSize = Multitouch.LargeEllipseSize, IconSize = Multitouch.LargeSymbolSize }
                                    };

                                    // Sub-screen order is therefore flat, fan, then the mode
                                    // screen added below.
                                    screen.SubScreens.Add(subScreenRotaryFan);
                                }
                                break;
                        }

                        // Add third screen
                        var subScreenTemperature = new MultitouchScreen
                        {
                            Name = screen.Name,
                            ParentScreen = screen,
                            TopLeftIcon = new MultitouchChannelRender { Icon = ProductImageHelper.ToBitmapImage( Resources_MultitouchImages.SMALL_DAYOFF), Stroke = Multitouch.BlackBrush, IconBrush = Multitouch.GreyBrush, IconSize = Multitouch.SmallSymbolSize, EllipseSize = Multitouch.SmallEllipseSize },
                            TopRightIcon = new MultitouchChannelRender { Icon = ProductImageHelper.ToBitmapImage( Resources_MultitouchImages.SMALL_ECOON), Stroke = Multitouch.BlackBrush, IconBrush = Multitouch.WhiteBrush, IconSize = Multitouch.SmallSymbolSize, EllipseSize = Multitouch.SmallEllipseSize },
                            BottomLeftIcon = new MultitouchChannelRender { Icon = ProductImageHelper.ToBitmapImage( Resources_MultitouchImages.SMALL_NIGHTOFF), Stroke = Multitouch.BlackBrush, IconBrush = Multitouch.GreyBrush, IconSize = Multitouch.SmallSymbolSize, EllipseSize = Multitouch.SmallEllipseSize },
                            BottomRightIcom = new MultitouchChannelRender { Icon = ProductImageHelper.ToBitmapImage( Resources_MultitouchImages.SMALL_HVACOFF), Stroke = Multitouch.BlackBrush, IconBrush = Multitouch.GreyBrush, IconSize = Multitouch.SmallSymbolSize, EllipseSize = Multitouch.SmallEllipseSize }
                        };

                        // Added for every design, including ones with no case above, so a room
                        // temperature screen has at least this sub-screen, always in last
                        // position.
                        screen.SubScreens.Add(subScreenTemperature);
                    }
                    break;
                // Settings screens have no channels and nothing is drawn.
                case ScreenType.Settings:
                    break;
                default:
                    // An unknown ScreenType throws here too; GenerateMultitouchScreen already
                    // throws for such a value before this method is called.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Gets the icon from sw enum.
        /// </summary>
        private System.Windows.Media.ImageSource GetIconFromSwEnum(FunctionSymbolSw symbol, FunctionState state, FunctionSize size)
        {
            // Maps a switch symbol, state and size to an image and converts it with
            // ProductImageHelper.ToBitmapImage. The initial image stays when the size is neither
            // Small nor Large; each symbol branch picks by size, then by state: Off, On, or any
            // other state for a third variant. Example: Ceiling with On and Small gives
            // SMALL_CEILINGON.
            var icon = Resources_MultitouchImages.LARGE_AIRCOOFF;

            switch (symbol)
            {
                case FunctionSymbolSw.Table:
                    if (size == FunctionSize.Small)
                    {
                        icon = state == FunctionState.Off ? Resources_MultitouchImages.SMALL_BEDOFF : state == FunctionState.On ? Resources_MultitouchImages.SMALL_BEDON : Resources_MultitouchImages.SMALL_BEDOFF2;
                    }
                    if (size == FunctionSize.Large)
                    {
                        icon = state == FunctionState.Off ? Resources_MultitouchImages.LARGE_BEDOFF : state == FunctionState.On ? Resources_MultitouchImages.LARGE_BEDON : Resources_MultitouchImages.LARGE_BEDOFF2;
                    }
                    break;
                case FunctionSymbolSw.Ceiling:
                    if (size == FunctionSize.Small)
                    {
                        icon = state == FunctionState.Off ? Resources_MultitouchImages.SMALL_CEILINGOFF : state == FunctionState.On ? Resources_MultitouchImages.SMALL_CEILINGON : Resources_MultitouchImages.SMALL_CEILINGOFF2;
                    }
                    if (size == FunctionSize.Large)
                    {
                        icon = state == FunctionState.Off ? Resources_MultitouchImages.LARGE_CEILINGOFF : state == FunctionState.On ? Resources_MultitouchImages.LARGE_CEILINGON : Resources_MultitouchImages.LARGE_CEILINGOFF2;
                    }
                    break;
                case FunctionSymbolSw.Spot:
                    if (size == FunctionSize.Small)
                    {
                        icon = state == FunctionState.Off ? Resources_MultitouchImages.SMALL_SPOTOFF : state == FunctionState.On ? Resources_MultitouchImages.SMALL_SPOTON : Resources_MultitouchImages.SMALL_SPOTOFF2;
                    }
                    if (size == FunctionSize.Large)
                    {
                        icon = state == FunctionState.Off ? Resources_MultitouchImages.LARGE_SPOTOFF : state == FunctionState.On ? Resources_MultitouchImages.LARGE_SPOTON : Resources_MultitouchImages.LARGE_SPOTOFF2;
                    }
                    break;
                case FunctionSymbolSw.Bulb:
                    if (size == FunctionSize.Small)
                    {
                        icon = state == FunctionState.Off ? Resources_MultitouchImages.SMALL_BULBOFF : state == FunctionState.On ? Resources_MultitouchImages.SMALL_BULBON : Resources_MultitouchImages.SMALL_BULBOFF2;
                    }
                    if (size == FunctionSize.Large)
                    {
                        icon = state == FunctionState.Off ? Resources_MultitouchImages.LARGE_BULBOFF : state == FunctionState.On ? Resources_MultitouchImages.LARGE_BULBON : Resources_MultitouchImages.LARGE_BULBOFF2;
                    }
                    break;
                case FunctionSymbolSw.BulbRadiance:
                    if (size == FunctionSize.Small)
                    {
                        icon = state == FunctionState.Off ? Resources_MultitouchImages.SMALL_BULB2OFF : state == FunctionState.On ? Resources_MultitouchImages.SMALL_BULB2ON : Resources_MultitouchImages.SMALL_BULB2OFF2;
                    }
                    if (size == FunctionSize.Large)
                    {
                        icon = state == FunctionState.Off ? Resources_MultitouchImages.LARGE_BULB2OFF : state == FunctionState.On ? Resources_MultitouchImages.LARGE_BULB2ON : Resources_MultitouchImages.LARGE_BULB2OFF2;
                    }
                    break;
                case FunctionSymbolSw.Start:
                    if (size == FunctionSize.Small)
                    {
                        icon = state == FunctionState.Off ? Resources_MultitouchImages.SMALL_STARTOFG : state == FunctionState.On ? Resources_MultitouchImages.SMALL_STARTON : Resources_MultitouchImages.SMALL_STARTOFF;
                    }
                    // Start at large size has only two outcomes, one for Off and one for every
                    // other state.
                    if (size == FunctionSize.Large)
                    {
                        icon = state == FunctionState.Off ? Resources_MultitouchImages.LARGE_STARTON : Resources_MultitouchImages.LARGE_STARTOFF;
                    }
                    break;
                case FunctionSymbolSw.Brightness:
                    if (size == FunctionSize.Small)
                    {
                        icon = state == FunctionState.Off ? Resources_MultitouchImages.SMALL_BRIGTOFF : state == FunctionState.On ? Resources_MultitouchImages.SMALL_BRIGTON : Resources_MultitouchImages.SMALL_BRIGTON2;
                    }
                    if (size == FunctionSize.Large)
                    {
                        icon = state == FunctionState.Off ? Resources_MultitouchImages.LARGE_BRIGTOFF : state == FunctionState.On ? Resources_MultitouchImages.LARGE_BRIGTON : Resources_MultitouchImages.LARGE_BRIGTHN;
                    }
                    break;
                // A FunctionSymbolSw value without a case throws rather than keeping the initial
                // image.
                default:
                    throw new ArgumentOutOfRangeException("symbol", symbol, null);
            }


            return ProductImageHelper.ToBitmapImage(icon);
        }

        /// <summary>
        /// Gets the icon from edge enum.
        /// </summary>
        private System.Windows.Media.ImageSource GetIconFromEdgeEnum(FunctionSymbolEdge symbol, FunctionSymbolTypeEdge type)
        {
            // SymbolWithBackground picks the first image of each pair and any other
            // FunctionSymbolTypeEdge the second. A symbol with no case keeps the initial image
            // instead of throwing. Example: Plus with SymbolWithIndicationRing gives
            // SMALL_PLUSON2.
            var icon = Resources_MultitouchImages.LARGE_AIRCOOFF;
            switch (symbol)
            {
                case FunctionSymbolEdge.NightLight:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_NLAMPOFF : Resources_MultitouchImages.SMALL_NLAMP;

                    break;
                case FunctionSymbolEdge.PresenceSimulation:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_PSIMOFF : Resources_MultitouchImages.SMALL_PSIMON;

                    break;
                case FunctionSymbolEdge.Sleeping:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_SLEEPOFF : Resources_MultitouchImages.SMALL_SLEEPON;

                    break;
                case FunctionSymbolEdge.WatchingTv:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_TVOFF : Resources_MultitouchImages.SMALL_TVON;

                    break;
                case FunctionSymbolEdge.Reading:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_WORKOFF : Resources_MultitouchImages.SMALL_WORKON;

                    break;
                case FunctionSymbolEdge.Sitting:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_COMFOFF : Resources_MultitouchImages.SMALL_COMFON;

                    break;
                case FunctionSymbolEdge.Day:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_DAYOFF : Resources_MultitouchImages.SMALL_DAYON;

                    break;
                case FunctionSymbolEdge.Dining:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_DINEROFF : Resources_MultitouchImages.SMALL_DINERON;

                    break;
                case FunctionSymbolEdge.SavingEnergy:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_ECOOFF : Resources_MultitouchImages.SMALL_ENEFFON;

                    break;
                case FunctionSymbolEdge.Quadrat:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_FORM1OFF : Resources_MultitouchImages.SMALL_FORM1;

                    break;
                case FunctionSymbolEdge.Triange:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_FORM2OFF : Resources_MultitouchImages.SMALL_FORM2;

                    break;
                case FunctionSymbolEdge.Circle:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_FORM3OFF : Resources_MultitouchImages.SMALL_FORM3;

                    break;
                case FunctionSymbolEdge.Hexagon:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_FORM4OFF : Resources_MultitouchImages.SMALL_FORM4;

                    break;
                case FunctionSymbolEdge.Star:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_FORM5OFF : Resources_MultitouchImages.SMALL_FORM5;

                    break;
                case FunctionSymbolEdge.Cross:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_FORM6OFF : Resources_MultitouchImages.SMALL_FORM6;

                    break;
                case FunctionSymbolEdge.Locking:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_KEYOFF : Resources_MultitouchImages.SMALL_KEYON;

                    break;
                case FunctionSymbolEdge.Meeting:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_MEETOFF : Resources_MultitouchImages.SMALL_MEETON;

                    break;
                case FunctionSymbolEdge.One:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_NBR1OFF : Resources_MultitouchImages.SMALL_NBR1ON;

                    break;
                case FunctionSymbolEdge.Two:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_NBR2OFF : Resources_MultitouchImages.SMALL_NBR2ON;

                    break;
                case FunctionSymbolEdge.Three:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_NBR3OFF : Resources_MultitouchImages.SMALL_NBR3ON;

                    break;
                case FunctionSymbolEdge.Four:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_NBR4OFF : Resources_MultitouchImages.SMALL_NBR4ON;

                    break;
                case FunctionSymbolEdge.Five:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_NBR5OFF : Resources_MultitouchImages.SMALL_NBR5ON;

                    break;
                case FunctionSymbolEdge.Six:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_NBR6OFF : Resources_MultitouchImages.SMALL_NBR6ON;

                    break;
                case FunctionSymbolEdge.Minus:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_MINUSOFF : Resources_MultitouchImages.SMALL_MINUSON2;

                    break;
                case FunctionSymbolEdge.On:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_ONOFF : Resources_MultitouchImages.SMALL_ONON2;

                    break;
                case FunctionSymbolEdge.Off:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_OFFOFF : Resources_MultitouchImages.SMALL_OFFON2;

                    break;
                case FunctionSymbolEdge.Plus:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_PLUSOFF : Resources_MultitouchImages.SMALL_PLUSON2;

                    break;
                case FunctionSymbolEdge.Start:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_STARTOFG : Resources_MultitouchImages.SMALL_STARTOFF;

                    break;
                case FunctionSymbolEdge.Up:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_UPOFF : Resources_MultitouchImages.SMALL_UPON2;

                    break;
                case FunctionSymbolEdge.Down:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_DOWNOFF : Resources_MultitouchImages.SMALL_DOWNON2;

                    break;
                // The lamp and blind-height symbols from here on reuse images that
                // GetIconFromSwEnum and the fixed blind icons in UpdateRepresentation also load.
                case FunctionSymbolEdge.TableStandartLamp:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_BEDOFF : Resources_MultitouchImages.SMALL_BEDOFF2;

                    break;
                case FunctionSymbolEdge.Bulb:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_BULBOFF : Resources_MultitouchImages.SMALL_BULBOFF2;

                    break;
                case FunctionSymbolEdge.BulbRadiance:
                    icon= type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_BULB2OFF : Resources_MultitouchImages.SMALL_BULB2OFF2;

                    break;
                case FunctionSymbolEdge.CeilingLamp:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_CEILINGOFF : Resources_MultitouchImages.SMALL_CEILINGOFF2;

                    break;
                case FunctionSymbolEdge.Spot:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_SPOTOFF : Resources_MultitouchImages.SMALL_SPOTOFF2;

                    break;
                case FunctionSymbolEdge.BlindAtBotton:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_HEIGHT0G : Resources_MultitouchImages.SMALL_HEIGHT0B;

                    break;
                case FunctionSymbolEdge.Blind75:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_HEIGHT1G : Resources_MultitouchImages.SMALL_HEIGHT1B;

                    break;
                case FunctionSymbolEdge.BlindInMiddle:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_HEIGHT2G : Resources_MultitouchImages.SMALL_HEIGHT2B;

                    break;
                case FunctionSymbolEdge.Blind25:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_HEIGHT3G : Resources_MultitouchImages.SMALL_HEIGHT3B;

                    break;
                case FunctionSymbolEdge.BlindAtTop:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_HEIGHT4G : Resources_MultitouchImages.SMALL_HEIGHT4B;

                    break;
                case FunctionSymbolEdge.FirstAid:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_FAIDOFF : Resources_MultitouchImages.SMALL_FAIDON1;

                    break;
                case FunctionSymbolEdge.Cleaning:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_CLEANOFF : Resources_MultitouchImages.SMALL_CLEANON1;

                    break;
                case FunctionSymbolEdge.ServiceCall:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_CSRVOFF : Resources_MultitouchImages.SMALL_CSRVON1;

                    break;
                case FunctionSymbolEdge.DoNotDisturb:
                    icon = type == FunctionSymbolTypeEdge.SymbolWithBackground ? Resources_MultitouchImages.SMALL_DDISTOFF : Resources_MultitouchImages.SMALL_DDISTON1;

                    break;

            }

            return ProductImageHelper.ToBitmapImage(icon);
        }

        /// <summary>
        /// Gets the icon from scene enum.
        /// </summary>
        private System.Windows.Media.ImageSource GetIconFromSceneEnum(FunctionSymbolScene symbol)
        {
            // Scene buttons have a single style, so only the symbol matters; a FunctionSymbolScene
            // with no case keeps SMALL_NBR1ON2. Example: One, the default symbol of the first
            // scene button, gives SMALL_NR1.
            var icon = Resources_MultitouchImages.SMALL_NBR1ON2;
            switch (symbol)
            {
                case FunctionSymbolScene.Day:
                    icon = Resources_MultitouchImages.SMALL_DAYON;

                    break;
                case FunctionSymbolScene.Dining:
                    icon = Resources_MultitouchImages.SMALL_DINERON;

                    break;
                case FunctionSymbolScene.Dressing:
                    icon = Resources_MultitouchImages.SMALL_DRESSON;

                    break;
                case FunctionSymbolScene.SavingEnergy:
                    icon = Resources_MultitouchImages.SMALL_ENEFFON;

                    break;
                case FunctionSymbolScene.Quadrat:
                    icon = Resources_MultitouchImages.SMALL_FORM1;

                    break;
                case FunctionSymbolScene.Triangle:
                    icon = Resources_MultitouchImages.SMALL_FORM2;

                    break;
                case FunctionSymbolScene.Circle:
                    icon = Resources_MultitouchImages.SMALL_FORM3;

                    break;
                case FunctionSymbolScene.Hexagon:
                    icon = Resources_MultitouchImages.SMALL_FORM4;

                    break;
                case FunctionSymbolScene.Star:
                    icon = Resources_MultitouchImages.SMALL_FORM5;

                    break;
                case FunctionSymbolScene.Cross:
                    icon = Resources_MultitouchImages.SMALL_FORM6;

                    break;
                case FunctionSymbolScene.Locking:
                    icon = Resources_MultitouchImages.SMALL_KEYON;

                    break;
                case FunctionSymbolScene.Meeting:
                    icon = Resources_MultitouchImages.SMALL_MEETON;

                    break;
                case FunctionSymbolScene.Night:
                    icon = Resources_MultitouchImages.SMALL_NIGHTON2;

                    break;
                case FunctionSymbolScene.NightLight:
                    icon = Resources_MultitouchImages.SMALL_NLAMP;

                    break;
                case FunctionSymbolScene.One:
                    icon = Resources_MultitouchImages.SMALL_NR1;

                    break;
                case FunctionSymbolScene.Two:
                    icon = Resources_MultitouchImages.SMALL_NR2;

                    break;
                case FunctionSymbolScene.Three:
                    icon = Resources_MultitouchImages.SMALL_NR3;

                    break;
                case FunctionSymbolScene.Four:
                    icon = Resources_MultitouchImages.SMALL_NR4;

                    break;
                case FunctionSymbolScene.Five:
                    icon = Resources_MultitouchImages.SMALL_NR5;

                    break;
                case FunctionSymbolScene.Six:
                    icon = Resources_MultitouchImages.SMALL_NR6;

                    break;
                case FunctionSymbolScene.PresenceSimulation:
                    icon = Resources_MultitouchImages.SMALL_PSIMON;

                    break;
                case FunctionSymbolScene.Sleeping:
                    icon = Resources_MultitouchImages.SMALL_SLEEPON;

                    break;
                case FunctionSymbolScene.WatchingTv:
                    icon = Resources_MultitouchImages.SMALL_TVON;

                    break;
                case FunctionSymbolScene.Reading:
                    icon = Resources_MultitouchImages.SMALL_WORKON;

                    break;
                case FunctionSymbolScene.Sitting:
                    icon = Resources_MultitouchImages.SMALL_COMFON;

                    break;
                case FunctionSymbolScene.Cleaning:
                    icon = Resources_MultitouchImages.SMALL_CLEANON1;

                    break;
                case FunctionSymbolScene.ServiceCall:
                    icon = Resources_MultitouchImages.SMALL_CSRVON1;

                    break;
                case FunctionSymbolScene.DoNotDisturb:
                    icon = Resources_MultitouchImages.SMALL_DDISTON1;

                    break;
                case FunctionSymbolScene.FirstAid:
                    icon = Resources_MultitouchImages.SMALL_FAIDON1;

                    break;

            }

            return ProductImageHelper.ToBitmapImage(icon);
        }
        #endregion
    }
}

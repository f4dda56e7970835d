/*
 * Holds the fixed values the multitouch preview draws with, and the lookup from numeric function
 * codes to preset names. Sizes and brushes set the look of channel icons, the string constants are
 * preset names, parameter ids and channel ids, and the nested enums name the numeric codes that
 * those parameters carry. The three GetPresetFrom methods take a function code as text, parse it
 * into the matching enum and switch on it to return a preset string, or null for a code they don't
 * map. Every member is a constant, a static field, a nested enum or a static method, so the class
 * keeps no per-instance state.
 */
using System;
using System.Windows.Media;

namespace JaldeMex.Omega.UI.Design.Controls.ProductParameter.MultitouchPreview
{
    public class Multitouch
    {
        /// <summary>
        /// In both sizes the symbol is half the ellipse diameter (100 and 50 for large, 50 and 25
        /// for small), so the symbol-to-ellipse ratio stays the same whichever size is used.
        /// </summary>
        public const int LargeEllipseSize = 100;
        public const int LargeSymbolSize = 50;

        public const int SmallEllipseSize = 50;
        public const int SmallSymbolSize = 25;

        /// <summary>
        /// Brushes.White and Brushes.Black are the framework's shared frozen instances, while the
        /// grey and green brushes are built here from fully opaque ARGB colours.
        /// </summary>
        public static Brush WhiteBrush = Brushes.White;
        public static SolidColorBrush GreyBrush = new SolidColorBrush(Color.FromArgb(255,107,113,121));
        public static Brush BlackBrush = Brushes.Black;
        public static SolidColorBrush GreenBrush = new SolidColorBrush(Color.FromArgb(255, 4, 146, 60));

        /// <summary>
        /// Presets that GetPresetFromValue1Function picks from; the lock/unlock value is the same
        /// string in all three preset groups.
        /// </summary>
        public const string OneFunctionPresetToggleOnOff = "toggle-switch";
        public const string OneFunctionPresetSwitchingOn = "switch-on";
        public const string OneFunctionPresetSwitchingOff = "switch-off";
        public const string OneFunctionPresetPulseOnOff = "switch-onoff";
        public const string OneFunctionPresetDimming = "dimming";
        public const string OneFunctionPresetBlind = "blind";
        public const string OneFunctionPresetShutter = "shutter";
        public const string OneFunctionPresetShutterSecure = "shutter-secure";
        public const string OneFunctionPresetLockUnlock = "pb_lck_toggle";
        public const string OneFunctionPresetScene = "scene";

        /// <summary>
        /// Each constant here with the same suffix as one in the one-function group holds the same
        /// string, for example both dimming constants are "dimming", so a preset string alone
        /// doesn't tell which group produced it.
        /// </summary>
        public const string TwoFunctionsPresetToggleOnOff = "toggle-switch";
        public const string TwoFunctionsPresetSwitchingOn = "switch-on";
        public const string TwoFunctionsPresetSwitchingOff = "switch-off";
        public const string TwoFunctionsPresetPulseOnOff = "switch-onoff";
        public const string TwoFunctionsPresetDimming = "dimming";
        public const string TwoFunctionsPresetShutterBlindPosition = "blind-position";
        public const string TwoFunctionsPresetShutterSecure = "shutter-secure";
        public const string TwoFunctionsPresetLockUnlock = "pb_lck_toggle";
        public const string TwoFunctionsPresetSlatPosition = "slat-position";

        /// <summary>
        /// Presets that GetPresetFromValue14Functions picks from; they carry a pb_ prefix, and the
        /// lock/unlock value is shared with the other two groups.
        /// </summary>
        public const string ExtFunctionPresetToggleOnOff = "pb_oo_toggle";
        public const string ExtFunctionPresetSwitchingOn = "pb_oo_on";
        public const string ExtFunctionPresetSwitchingOff = "pb_oo_off";
        public const string ExtFunctionPresetPulseOnOff = "pb_oo_onoff";
        public const string ExtFunctionPresetPulseOffOn = "pb_oo_offon";
        public const string ExtFunctionPresetDimmingBrighterDarker = "pb_dim_toggle";
        public const string ExtFunctionPresetDimmingBrighter = "pb_dim_inc";
        public const string ExtFunctionPresetDimmingDarker = "pb_dim_dec";
        public const string ExtFunctionPresetBlindUpDown = "pb_blind_toggle";
        public const string ExtFunctionPresetBlindUp = "pb_blind_up";
        public const string ExtFunctionPresetBlindDown = "pb_blind_down";
        public const string ExtFunctionPresetScene = "pb_scene";
        public const string ExtFunctionPresetHeatingMode = "pb_hm";
        public const string ExtFunctionPresetLockUnlock = "pb_lck_toggle";
        public const string ExtFunctionPresetAutomaticManual = "pb_auto_toggle";
        public const string ExtFunctionPresetLogicalFunction = "pb_lv_toggle";

        public const string ParameterIdFunctionSymbolSw = "Which_function_symbol_do_you_use-sw";
        public const string ParameterIdFunctionSymbolDim = "Which_function_symbol_do_you_use-dim";

        public const string ParameterIdScreenDesignShutter = "Which_screen_design_do_you_use-shutter";
        public const string ParameterIdScreenDesignDim = "Which_screen_design_do_you_use-dim";
        public const string ParameterIdScreenDesignScene = "Which_design_do_you_use-sc";

        public const string ParameterIdSymbolTypeEdges = "Which_symbol_type_do_you_use-edges";
        public const string ParameterIdFunctionSymbolEdges = "Which_function_symbol_do_you_use-edges";

        public const string ParameterIdSymbolTypeDim = "Which_symbol_type_do_you_use-dim";

        public const string ParameterIdSymbolTypeSw = "Which_symbol_type_do_you_use-sw";
        public const string ParameterIdSymbolTypeBlind = "Which_symbol_type_do_you_use-blind";
        public const string ParameterIdFunctionSymbolBlind = "Which_function_symbol_do_you_use-blind";

        public const string ParameterIdSymbolTypeScene = "Which_symbol_type_do_you_use-scene";
        public const string ParameterIdFunctionSymbolScene = "Which_function_symbol_do_you_use-scene";

        public const string ParameterIdSymbolTypeToggle = "Which_symbol_type_do_you_use-toggle";
        public const string ParameterIdFunctionSymbolToggle = "Which_function_symbol_do_you_use-toggle";

        public const string ParameterIdNumberOfScreens = "How_many_screens_do_you_use_(1-9)?";
        /// <summary>
        /// Unlike the complete ids around them, these strings and the two scene ids further down
        /// begin or end with a hyphen.
        /// </summary>
        public const string ParameterIdTypeOfScreen = "Which_screen_type_do_you_use-";
        public const string ParameterIdExtendedPosition = "-extended-Position_of_buttons";
        public const string ParemeterIdScreenDesign = "Which_screen_design_do_you_use-";
        public const string ParameterIdScreenName = "screen-name-";

        public const string ParameterIdSceneButtonPosition = "Position_of_buttons";
        public const string ParameterIdFunctionSymbolSceneExt = "Which_function_symbol_do_you_use-";
        public const string ParameterIdSceneName = "Scene_name_(1-8_characters)-";

        public const string ParameterIdFunction = "Function";

        public const string ChannelIdThermostat = "thermostat";
        public const string ChannelIdHeatingDriver = "heating-driver";
        public const string ChannelIdCoolingDriver = "cooling-driver";

        public const string ParameterIdUseFan = "Use_fan";


        /// <summary>
        /// The codes are explicit and skip 5, so a cast or parse of 5 gives a ScreenType value that
        /// matches no member.
        /// </summary>
        public enum ScreenType
        {
            OneFunction = 1,
            TwoFunctions = 2,
            OneFourFunctionsExt = 3,
            RoomTemperature = 4,
            Settings = 6
        }

        /// <summary>
        /// Numbered implicitly from 0 in declaration order (Table is 0, Brightness is 6), so
        /// inserting or reordering members changes the numbers of every member after them.
        /// </summary>
        public enum FunctionSymbolSw
        {
            Table,
            Ceiling,
            Spot,
            Bulb,
            BulbRadiance,
            Start,
            Brightness
        }

        /// <summary>
        /// Codes are explicit and out of numeric order; GetPresetFromValue1Function parses text
        /// into this type, so a numeric string must equal a member's number, for example "5" parses
        /// to RollerShutter.
        /// </summary>
        public enum FunctionValue1Function
        {
            Switching = 2,
            Diming = 3,
            DimingRgb = 12,
            RollerShutter = 5,
            RollerShutterWithStopOnRelease = 11,
            Blind = 6,
            SceneExternal = 7,
            InformationDisplay = 9
        }

        /// <summary>
        /// The same number can mean another function than in FunctionValue1Function: 12 is
        /// RollerShutterBlindPosition here but DimingRgb there.
        /// </summary>
        public enum FunctionValue2Fuctions
        {
            Switching = 2,
            Diming = 3,
            RollerShutterBlindPosition = 12,
            RollerShutterWithstopOnRelease = 11,
            SlatPosition = 13,
            SetpointTemperatureChange = 14
        }

        public enum FunctionDesign
        {
            Vertical = 0,
            Rotary =1
        }

        public enum FunctionSize
        {
            Small = 0,
            Large = 1
        }

        /// <summary>
        /// Shares many member names with FunctionSymbolEdge but in another order, so one name has
        /// different numbers in the two enums: Day is 0 here and 6 there.
        /// </summary>
        public enum FunctionSymbolScene
        {
            Day,
            Dining,
            Dressing,
            SavingEnergy,
            Quadrat,
            Triangle,
            Circle,
            Hexagon,
            Star,
            Cross,
            Locking,
            Meeting,
            Night,
            NightLight,
            One,
            Two,
            Three,
            Four,
            Five,
            Six,
            PresenceSimulation,
            Sleeping,
            WatchingTv,
            Reading,
            Sitting,
            Cleaning,
            ServiceCall,
            DoNotDisturb,
            FirstAid
        }

        public enum FunctionSymbolEdge
        {
            NightLight,
            PresenceSimulation,
            Sleeping,
            WatchingTv,
            Reading,
            Sitting,
            Day,
            Dining,
            SavingEnergy,
            Quadrat,
            Triange,
            Circle,
            Hexagon,
            Star,
            Cross,
            Locking,
            Meeting,
            One,
            Two,
            Three,
            Four,
            Five,
            Six,
            Minus,
            On,
            Off,
            Plus,
            Start,
            Up,
            Down,
            TableStandartLamp,
            Bulb,
            BulbRadiance,
            CeilingLamp,
            Spot,
            BlindAtBotton,
            Blind75,
            BlindInMiddle,
            Blind25,
            BlindAtTop,
            FirstAid,
            Cleaning,
            ServiceCall,
            DoNotDisturb
        }

        public enum FunctionSymbolTypeEdge
        {
            None,
            SymbolWithBackground,
            SymbolWithIndicationRing
        }

        public enum SceneRepresentation
        {
            ButtonWithText,
            ButtonWithSymbol
        }

        public enum FunctionState
        {
            On,
            Off,
            Off2
        }

        /// <summary>
        /// Explicit, unordered codes read by GetPresetFromValue14Functions; 3 is Diming here as in
        /// the other two code enums, but 5 is Blind here and RollerShutter in
        /// FunctionValue1Function.
        /// </summary>
        public enum FunctionValue14Functions
        {
            Toggle = 9,
            Switching = 10,
            Diming = 3,
            Blind = 5,
            Edges1Bit = 11,
            EdgesWith2Bytes = 12,
            BitSlider = 2,
            Scene = 6
        }

        /// <summary>
        /// Implicitly numbered, from OntButtonCentered as 0 to FourButtons as 7.
        /// </summary>
        public enum ScreenButtonPositionExt
        {
            OntButtonCentered,
            TwoButtonsVertical,
            TwoButtonsHorizontal,
            ThreeButtonsTwoUpperHorizontalOneBottomCentered,
            ThreeButtonsOneUpperCentered2BottomHorizontal,
            ThreeButtonsTwoLeftVerticalOneRightCentered,
            ThreeButtonsOneLeftCenteredTwoRightVertical,
            FourButtons
        }
        /// <summary>
        /// Enum.Parse accepts a member name such as "Diming" or its number as text such as "3",
        /// matching names case-sensitively. It throws ArgumentNullException for null and
        /// ArgumentException for an empty or unknown name. A number with no member, such as "4",
        /// parses to an undefined value and falls to the default branch, as InformationDisplay (9)
        /// does, so both return null.
        /// </summary>
        public static string GetPresetFromValue1Function(string value)
        {
            var functionTagValue  = (FunctionValue1Function)Enum.Parse(typeof(FunctionValue1Function), value);

            switch (functionTagValue)
            {
                // Switching (2) yields the switch-off preset, Diming and DimingRgb share the
                // dimming preset, and RollerShutter and Blind share the shutter preset.
                case FunctionValue1Function.Switching:
                    return OneFunctionPresetSwitchingOff;
                case FunctionValue1Function.Diming:
                case FunctionValue1Function.DimingRgb:
                    return OneFunctionPresetDimming;
                case FunctionValue1Function.RollerShutter:
                case FunctionValue1Function.Blind:
                    return OneFunctionPresetShutter;
                case FunctionValue1Function.RollerShutterWithStopOnRelease:
                    return OneFunctionPresetShutterSecure;
                case FunctionValue1Function.SceneExternal:
                    return OneFunctionPresetScene;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Parses under the same rules as the one-function lookup; SetpointTemperatureChange (14)
        /// has no case and returns null. Here Switching yields the toggle preset, not switch-off.
        /// </summary>
        public static string GetPresetFromValue2Functions(string value)
        {
            var functionTagValue = (FunctionValue2Fuctions)Enum.Parse(typeof(FunctionValue2Fuctions), value);
            switch (functionTagValue)
            {
                case FunctionValue2Fuctions.Switching:
                    return TwoFunctionsPresetToggleOnOff;
                case FunctionValue2Fuctions.Diming:
                    return TwoFunctionsPresetDimming;
                case FunctionValue2Fuctions.RollerShutterBlindPosition:
                    return TwoFunctionsPresetShutterBlindPosition;
                case FunctionValue2Fuctions.RollerShutterWithstopOnRelease:
                    return TwoFunctionsPresetShutterSecure;
                case FunctionValue2Fuctions.SlatPosition:
                    return TwoFunctionsPresetSlatPosition;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Parses under the same rules as the other lookups. Switching (10) returns the
        /// heating-mode preset pb_hm, and BitSlider, Edges1Bit and EdgesWith2Bytes all return
        /// pb_oo_onoff, so that preset can't be traced back to a single code. All eight members
        /// have a case, so only a number outside them reaches default and returns null.
        /// </summary>
        public static string GetPresetFromValue14Functions(string value)
        {
            var functionTagValue = (FunctionValue14Functions)Enum.Parse(typeof(FunctionValue14Functions), value);
            switch (functionTagValue)
            {
                case FunctionValue14Functions.Toggle:
                    return ExtFunctionPresetToggleOnOff;
                case FunctionValue14Functions.Switching:
                    return ExtFunctionPresetHeatingMode;
                case FunctionValue14Functions.Diming:
                    return ExtFunctionPresetDimmingBrighterDarker;
                case FunctionValue14Functions.Blind:
                    return ExtFunctionPresetBlindUpDown;
                case FunctionValue14Functions.BitSlider:
                case FunctionValue14Functions.Edges1Bit:
                case FunctionValue14Functions.EdgesWith2Bytes:
                    return ExtFunctionPresetPulseOnOff;
                case FunctionValue14Functions.Scene:
                    return ExtFunctionPresetScene;
                default:
                    return null;
            }
        }
    }
}

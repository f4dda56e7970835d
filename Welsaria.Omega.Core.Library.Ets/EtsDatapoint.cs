/*
 * Describes one direction of an ETS communication object as a plain object. It is filled either
 * through the public setters or from an ETS com-object reference, whose datapoint type and object
 * size become a "main.sub" string and a bit count.
 */
using Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk.MasterData;
using System.Text.RegularExpressions;

namespace Welsaria.Omega.Core.Library.Ets
{
    public class EtsDatapoint
    {
        public int Number { get; set; }
        public bool IsOutput { get; set; }
        public int Size { get; set; }
        public string Label { get; set; }
        public string Function { get; set; }
        public string DPT { get; set; }
        public string DPTLabel { get; set; }
        public EtsDatapoint() { }

        internal EtsDatapoint(ComObjectInstanceRef instanceRef, bool isOutput)
        {
            this.Number = (int)instanceRef.Number;
            this.IsOutput = isOutput;
            this.Label = instanceRef.Text;
            this.Function = instanceRef.FunctionText;
            // With no datapoint types, DPT and DPTLabel stay null.
            if (instanceRef.DatapointTypes.Count > 0)
            {
                if (instanceRef.DatapointTypes[0] is DatapointSubtype subtype)
                {
                    // The subtype number is padded to three digits, so parent 9 with subtype 1
                    // gives "9.001"; a main type alone gives "9.*".
                    this.DPT = $"{subtype.Parent.Number}.{subtype.Number.ToString("000")}";
                    this.DPTLabel = subtype.Text;
                }
                else
                {
                    DatapointType type = (DatapointType)instanceRef.DatapointTypes[0];
                    this.DPT = type.Number + ".*";
                    this.DPTLabel = type.Text;
                }

            }

            // Size is counted in bits: an object size rendered "Size4Bit" gives 4, and "Size2Byte"
            // gives 2 × 8 = 16. A name that does not match leaves Size at 0.
            Match sizeMatch = Regex.Match(instanceRef.ObjectSize.ToString(), @"^Size([0-9]*)(B.*)");
            if (sizeMatch.Success)
                this.Size = int.Parse(sizeMatch.Groups[1].Value) * (sizeMatch.Groups[2].Value == "Bit" ? 1 : 8);
        }
    }
}

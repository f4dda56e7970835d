/*
 * Reads node-locked license records from the licensing library and converts them to OneLicInfo
 * objects. IdManager calls it before the floating reader. It keeps its own lazily created kernel
 * loader and ActBrickWrapper, separate from the floating reader's, so each reader class creates
 * and initializes its own wrapper.
 */
using System;
using System.Collections.Generic;
using ActBrickDotNetWrapper;

namespace JaldeMex.SoftwareUpdate
{
    internal static partial class OneLicNodeLockedReader
    {
        private static ActBrickWrapper BrickWrapper
        {
            get
            {
                // Once stored, the wrapper is returned unchanged. It is stored before
                // ActInitialize, so a failed initialize throws once, and later accesses get the
                // same wrapper without retrying.
                if (_brickWrapper == null)
                {
                    if (_mKernel == null)
                    {
                        _mKernel = new CommonLoadBrick();
                    }
                    // An uninitialized kernel leaves the wrapper null, which
                    // ReadNodeLockedLicenseInfos turns into an IdManagerException. A later access
                    // tries again.
                    if (_mKernel.IsInitialized)
                    {
                        _brickWrapper = new ActBrickWrapper("Software Update", "02.00", 1033);
                        var result = _brickWrapper.ActInitialize();
                        if (result != 0)
                        {
                            throw new IdManagerException(string.Format("calling ActInitialize: wrapperResult was 0x{0:x}", result));
                        }
                    }
                }

                return _brickWrapper;
            }
        }

        internal static List<OneLicInfo> ReadNodeLockedLicenseInfos()
        {
            var ret = new List<OneLicInfo>();

            if (BrickWrapper == null)
            {
                throw new IdManagerException("ReadNodeLockedLicenseInfos: BrickWrapper is null");
            }

            var brickVersion = "";
            var wrapperResult = BrickWrapper.ActGetBrickVersion(ref brickVersion);
            if (wrapperResult != 0)
            {
                throw new IdManagerException(string.Format("ReadNodeLockedLicenseInfos: ActGetBrickVersion returned 0x{0:x}", wrapperResult));
            }

            uint tsEntries = 10; // this could be modified by the call
            var tsLic = new TSLicenseInfo[tsEntries];

            // If this returns 0x80000C03, the array is reallocated to the size now in tsEntries
            // and the call is made once more. A second failure of any kind throws below.
            wrapperResult = BrickWrapper.ActGetTSLicenseInfo(ref tsLic, ref tsEntries);

            if (wrapperResult == 0x80000C03)
            {
                // if we didn't allocate enough space...
                tsLic = new TSLicenseInfo[tsEntries];
                wrapperResult = BrickWrapper.ActGetTSLicenseInfo(ref tsLic, ref tsEntries);
            }
            if (wrapperResult != 0)
            {
                throw new IdManagerException(string.Format("ReadNodeLockedLicenseInfos: ActGetTSLicenseInfo returned 0x{0:x}", wrapperResult));
            }

            // The copy is bounded by tsEntries, not tsLic.Length, so only the count reported by
            // the last call is converted.
            for (var j = 0; j < tsEntries; j++)
            {
                ret.Add(new OneLicInfo
                {
                    ProductName = tsLic[j].ProductName,
                    Version = tsLic[j].ProductVersion,
                    PartNumber = tsLic[j].PartNumber,
                    ActivationId = tsLic[j].ActivationId,
                    FulfillmentId = tsLic[j].FulfillmentId,
                    EntitlementId = tsLic[j].EntitlementId,
                    OwnerEmail = tsLic[j].OwnerEmail,
                    UserEmail = tsLic[j].UserEmail,
                    TrustedBits = tsLic[j].TrustedBits,
                    IsDisabledStatus = tsLic[j].IsDisabledStatus,
                    IsShortCodeFulfillment = tsLic[j].FulfillmentType == EnumFulfillmentType.SHORTCODE,
                    IsTrialFulfillment = tsLic[j].FulfillmentType == EnumFulfillmentType.TIMEBOMB
                });
            }

            return ret;
        }
    }
}

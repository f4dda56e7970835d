/*
 * Exposes KNX bus access from an ETS project as the runtime network service: group writes, device
 * memory and property reads and writes, object index lookup and ping. Each call opens a fresh
 * connection object from the project root, uses it, and disposes it in a using block. Failure to
 * create that object becomes an InvalidOperationException saying the bus interface is not
 * available. Device calls go through ManageDeviceAsync, which connects, runs the given action and
 * disconnects. All work runs synchronously, and the returned tasks are already completed.
 */
using Knx.Ets.Sdk.Project;
using System;
using System.ServiceModel;
using Welsaria.Omega.Core.Configuration.Ets.Model;
using Welsaria.Omega.Core.Configuration.Ets;
using System.Linq;
using System.Threading.Tasks;
using Knx.Ets.Sdk.Network;
using Knx.Ets.Sdk.DeviceApplicationSet;
using Knx.Ets.Common.Types.Enumerations;
using System.Collections.Generic;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    internal class EtsRuntimeNetwork : EtsService, IEtsRuntimeNetwork
    {
        /// <summary>
        /// Format string whose {0} is filled with a host name; the port is fixed at 8880.
        /// </summary>
        public const string SERVICE_URI = "net.tcp://{0}:8880/RuntimeNetworkService";

        protected override IEnumerable<IFaultProvider> FaultProviders { get; }

        public EtsRuntimeNetwork(Object project, bool localMode) : base((Project)project, localMode)
        {
            // Registers one provider for InvalidOperationException, the exception type that every
            // bus failure in this class is turned into.
            FaultProviders = new IFaultProvider[]
            {
                new FaultProvider<InvalidOperationException>(FaultProvider<InvalidOperationException>.MESSAGE_CONSTRUCTOR)
            };
        }

        #region :: IEtsRuntimeNetwork implementation ::

        public Task<bool> IsAvailableAsync()
        {
            // Always reports true without touching the bus; use PingAsync to check a device.
            return Task.FromResult(true);
        }

        public Task GroupCommunicationWriteAsync(int groupAddress, bool less7Bits, byte[] data)
        {
            KnxCommunicationSync communication = null;
            try
            {
                communication = Project.Root.CreateSyncKnxGroupCommunication();
            }
            catch (System.Exception)
            {
                throw new InvalidOperationException("The bus interface is not available");
            }

            if (communication == null)
            {
                throw new InvalidOperationException("The bus interface is not available");
            }

            using (communication)
            {
                // Convert.ToUInt16 sits outside the try, so a group address above 65535 or below
                // zero throws OverflowException rather than InvalidOperationException.
                communication.GroupCommunicationWrite(Convert.ToUInt16(groupAddress),
                                                        5,
                                                        less7Bits,
                                                        data);
            }

            return Task.CompletedTask;
        }

        public Task WriteMemoryAsync(int ia, uint address, byte[] data, byte[] mask = null, bool verify = false)
        {
            // ManageDeviceAsync does its work before returning, so the write has finished or
            // thrown before the completed task is returned.
            ManageDeviceAsync(ia, comm =>
            {
                comm.WriteMemory(ResourceAddressSpace.ProcessMemory, address, data, mask, verify ? WriteOptions.Verify : WriteOptions.None);
                return 0;
            });
            return Task.CompletedTask;
        }


        public Task<byte[]> ReadMemoryAsync(int ia, uint address, uint size)
        {
            return ManageDeviceAsync(ia, comm =>
            {
                return comm.ReadMemory(ResourceAddressSpace.ProcessMemory, address, size);
            });
        }

        public Task<ushort> ReadMaskVersionAsync(int ia)
        {
            return ManageDeviceAsync(ia, comm =>
            {
                return comm.GetDeviceDescriptor().MaskVersion.Version;
            });
        }

        public Task<byte> ReadObjectIndex(int ia, ushort objectType, byte occurence)
        {
            return ManageDeviceAsync<byte>(ia, comm =>
            {
                try
                {
                    // Scans object indexes 0 to 254, reading property 1 of each as a two-byte
                    // value and comparing it with objectType.
                    for (byte j = 0; j < 0xFF; ++j)
                    {
                        byte[] data = comm.ReadProperty(j, 1, PropType.PDT_GENERIC_02, 0x0001, 1, 2);
                        // The value arrives most significant byte first, so it is reversed on
                        // little-endian hosts before BitConverter reads it.
                        if (BitConverter.IsLittleEndian) Array.Reverse(data);

                        if (objectType == BitConverter.ToUInt16(data, 0))
                        {
                            // An occurence of 0 or 1 selects the first match. With occurence 2 and
                            // matches at indexes 3 and 7, index 3 lowers it to 1, and index 7 is
                            // returned.
                            if (occurence <= 1)
                            {
                                return j;
                            }
                            --occurence;
                        }
                    }
                }
                catch (InvalidOperationException e)
                {
                    // Only an error whose inner message contains "protected" ends the scan
                    // quietly. Every other InvalidOperationException propagates.
                    if (e.InnerException?.Message.Contains("protected") != true)
                    {
                        throw;
                    }
                }

                // 0xFF means no matching object was found, or the scan stopped at a protected
                // object.
                return 0xFF;
            });
        }


        public Task WritePropertyAsync(int ia, byte objectIndex, byte propertyId, PropertyType propertyType, ushort startElement, ushort count, byte[] data, byte[] mask = null, bool verify = false)
        {
            ManageDeviceAsync(ia, comm =>
            {
                comm.WriteProperty(objectIndex, propertyId, (PropType)propertyType, startElement, count, data, mask, verify ? WriteOptions.Verify : WriteOptions.None);
                return 0;
            });
            return Task.CompletedTask;
            
        }

        public Task<byte[]> ReadPropertyAsync(int ia, byte objectIndex, byte propertyId, PropertyType propertyType, ushort startElement, ushort count, uint size)
        {
            return ManageDeviceAsync(ia, comm =>
            {
                return comm.ReadProperty(objectIndex, propertyId, (PropType)propertyType, startElement, count, size);
            });
        }

        public Task<TResult> ManageDeviceAsync<TResult>(int ia, Func<DeviceManagement, TResult> action)
        {
            DeviceManagement management = null;
            try
            {
                // The conversion is inside the try, so an out-of-range individual address also
                // surfaces as "bus interface is not available".
                management = Project.Root.CreateDeviceManagement(Convert.ToUInt16(ia), 0, false);
            }
            catch (System.Exception)
            {
                throw new InvalidOperationException("The bus interface is not available");
            }

            if (management == null)
            {
                throw new InvalidOperationException("The bus interface is not available");
            }

            TResult res;
            using (management)
            {
                management.Connect();

                // If the action throws, Disconnect is skipped, but the using block still disposes
                // the management object.
                res = action(management);
        
                management.Disconnect();
            
            }

            return Task.FromResult(res);
        }

        public Task<bool> PingAsync(int ia)
        {
            NetworkManagement network = null;
            try
            {
                // Network management is created with a null line.
                network = Project.Root.CreateNetworkManagement((Line)null);
            }
            catch (System.Exception)
            {
                throw new InvalidOperationException("The bus interface is not available");
            }

            if (network == null)
            {
                throw new InvalidOperationException("The bus interface is not available");
            }

            using (network)
            {
                uint? response = network.Ping(Convert.ToUInt16(ia));
                // Ping returns null when the device gives no answer, so HasValue is the
                // reachability result.
                return Task.FromResult(response.HasValue);
            }
        }
        #endregion
    }
}

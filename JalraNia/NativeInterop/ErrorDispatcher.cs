using System;
using System.Collections.Generic;

using VelriVia;

namespace NativeInterop
{
    internal sealed class ErrorDispatcher : IDisposable
    {
        //Holds exceptions by error code
        private static readonly Dictionary<VelriVia.ErrorCode, Type> _exceptionMap;
        private readonly object _disconnectLockObject = new object();
        private readonly object _accessLockObject = new object();
        private readonly IClientContext _parentConnection;
        protected bool isDisposed;
        static ErrorDispatcher()
        {
            var errorCodes = new[]
            {
                (ErrorCode)EmbeddedResources.ReadInt32(2197),
                (ErrorCode)EmbeddedResources.ReadInt32(2205),
                (ErrorCode)EmbeddedResources.ReadInt32(2213),
                (ErrorCode)EmbeddedResources.ReadInt32(2221),
                (ErrorCode)EmbeddedResources.ReadInt32(2229),
                (ErrorCode)EmbeddedResources.ReadInt32(2237),
                (ErrorCode)EmbeddedResources.ReadInt32(2245),
                (ErrorCode)EmbeddedResources.ReadInt32(2253),
                (ErrorCode)EmbeddedResources.ReadInt32(2261),
                (ErrorCode)EmbeddedResources.ReadInt32(2269),
                (ErrorCode)EmbeddedResources.ReadInt32(2277),
                (ErrorCode)EmbeddedResources.ReadInt32(2285),
                (ErrorCode)EmbeddedResources.ReadInt32(2293),
                (ErrorCode)EmbeddedResources.ReadInt32(2301),
                (ErrorCode)EmbeddedResources.ReadInt32(2309),
                (ErrorCode)EmbeddedResources.ReadInt32(2317),
                (ErrorCode)EmbeddedResources.ReadInt32(2325),
                (ErrorCode)EmbeddedResources.ReadInt32(2333),
                (ErrorCode)EmbeddedResources.ReadInt32(2341),
                (ErrorCode)EmbeddedResources.ReadInt32(2349),
                (ErrorCode)EmbeddedResources.ReadInt32(2357),
                (ErrorCode)EmbeddedResources.ReadInt32(2365),
                (ErrorCode)EmbeddedResources.ReadInt32(2373),
                (ErrorCode)EmbeddedResources.ReadInt32(2381),
                (ErrorCode)EmbeddedResources.ReadInt32(2389),
            };
            var exceptionTypes = new[]
            {
                Type.GetTypeFromHandle(InvalidProductLanguageExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(InstrumentationLogFullExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(ServerInvalidMessageTypeExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(InvalidManifestVersionTypeProbe.GetTypeHandle()),
                Type.GetTypeFromHandle(InvalidManifestFileExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(BadParameterExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(CorruptDataExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(MaxDataSizeExceededExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(InsufficientDataExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(InputTypeMismatchExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(ServerErrorResponseExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(PlatformNotEnabledTypeProbe.GetTypeHandle()),
                Type.GetTypeFromHandle(InvalidKeysExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(ExpiredKeysExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(InvalidSignatureExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(IndexOutOfBoundsTypeProbe.GetTypeHandle()),
                Type.GetTypeFromHandle(PersistStorageCreateExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(PersistInternalExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(PersistCollectionNotFoundExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(PersistCollectionCreateExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(PersistAttributeSetExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(PersistAttributeNotFoundExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(PersistParseExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(PersistInternalExceptionAccess.GetTypeHandle()),
                Type.GetTypeFromHandle(PersistStorageExceptionAccess.GetTypeHandle()),
            };
            _exceptionMap = new Dictionary<ErrorCode, Type>();
            for (int index = 0, count = Math.Min(errorCodes.Length, exceptionTypes.Length); index < count; index++)
            {
                _exceptionMap.Add(errorCodes[index], exceptionTypes[index]);
            }
        }
        private JalraNia.Error _Error;
        public ErrorDispatcher(IClientContext parentConnection)
        {
            _parentConnection = parentConnection;
        }
        /// <summary>
        /// Checks whether the object on which the provided delegate operates is released
        /// </summary>
        /// <param name="method">The delegate that is about to be called.</param>
        /// <param name="target">The object on which the provided delegate is operating.</param>
        /// <exception cref="ObjectDisposedException">
        /// Thrown if the target is released and its type is not one of the exempted types.
        /// </exception>
        private static void ThrowIfTargetReleased(Delegate method, object target)
        {
            var session = target as SessionBase;
            if (session != null)
            {
                if (session.IsReleased)
                {
                    string typeName = target.GetType().Name;
                    if (typeName != StringTable.GetString(2791))
                    {
                        if (typeName != StringTable.GetString(2802))
                            throw new ObjectDisposedException(target.GetType().Name, Messages.ResourceStrings.GetString(StringTable.GetString(1)));
                    }
                }
            }
        }
        internal JalraNia.Error ConnectError
        {
            get
            {
                if (_Error == null)
                {
                    lock (_accessLockObject)
                    {
                        if (_Error == null)
                        {
                            _Error = new JalraNia.Error(_parentConnection);
                        }
                    }
                }
                return _Error;
            }
        }

        internal NativeHandleBase ErrorDetails
        {
            get
            {
                if (_Error == null)
                {
                    lock (_accessLockObject)
                    {
                        if (_Error == null)
                        {
                            _Error = new JalraNia.Error(_parentConnection);
                        }
                    }
                }
                return _Error.Handle;
            }
        }

        /// <summary>
        /// True if the outermost declaring type of the given type is one of the client's entry types
        /// </summary>
        /// <param name="declaringType">The type that declares the called method</param>
        /// <returns></returns>
        static private bool IsClientType(Type declaringType)
        {
            Type outerType = declaringType;
            while (outerType.DeclaringType != null)
            {
                outerType = outerType.DeclaringType;
            }
            if (outerType.Name != StringTable.GetString(2802)) return (outerType.Name == StringTable.GetString(2791));
            return true;
        }

        /// <summary>
        /// Look through and update the _Error
        /// </summary>
        /// <param name="declaringType">The type that declares the called method</param>
        private void CheckLastError(Type declaringType)
        {
            if (isDisposed || (!IsClientType(declaringType) || ConnectError.IsReleased)) return;
            var exception = default(Exception);
            var code = (int)ConnectError;
            if (Enum.IsDefined(typeof(VelriVia.ErrorCode), code))
            {
                var errorCode = (VelriVia.ErrorCode)code;
                if ((int)errorCode == EmbeddedResources.ReadInt32(2125))
                {
                    return;
                }
                if ((int)errorCode != EmbeddedResources.ReadInt32(2129) && (int)errorCode != EmbeddedResources.ReadInt32(2133))
                {
                    if (_exceptionMap.ContainsKey(errorCode))
                    {
                        var exceptionType = _exceptionMap[errorCode];
                        var errorConstructor = exceptionType.GetConstructor((System.Reflection.BindingFlags)EmbeddedResources.ReadInt32(2137), null, new Type[] { Type.GetTypeFromHandle(ErrorAccess.GetTypeHandle()) }, null);
                        if (errorConstructor == null)
                        {
                            var codeConstructor = exceptionType.GetConstructor((System.Reflection.BindingFlags)EmbeddedResources.ReadInt32(2157), null, new Type[] { typeof(Int32) }, null);
                            if (codeConstructor != null)
                            {
                                exception = (Exception)codeConstructor.Invoke(new object[] { (int)ConnectError });
                            }
                            else
                            {
                                exception = new FlxException.ProgrammingErrorException(ConnectError);
                            }
                        }
                        else
                        {
                            exception = (Exception)errorConstructor.Invoke(new object[] { ConnectError });
                        }
                    }
                    else
                    {
                        exception = new FlxException.ProgrammingErrorException(ConnectError);
                    }
                }
            }
            else
            {
                if ((int)ConnectError == EmbeddedResources.ReadInt32(2177))
                {
                    exception = new FlxException.InvalidDatabaseFlxVersionRequirementException(ConnectError);
                }
                else
                {
                    exception = new FlxException.UnknownErrorException(ConnectError);
                }
            }
            _Error.Dispose();
            _Error = null;
            if (exception != null)
            {
                throw exception;
            }
        }
        /// <summary>
        /// Calls the method, then checks the state of the _Error
        /// </summary>
        /// <param name="method">The method to call</param>
        /// <exception cref="FlxException">Throws a FlxException version that corresponds to the current error</exception>
        internal void RunCallback(ErrorDispatcher.ActionCallback method, object target)
        {
            ThrowIfTargetReleased(method, target);
            lock (_disconnectLockObject)
            {
                method();
                CheckLastError(method.Method.DeclaringType);
            }
        }
        /// <summary>
        /// Calls the method, then checks the state of the _Error
        /// </summary>
        /// <param name="method">The method to call</param>
        /// <exception cref="FlxException">Throws a FlxException version that corresponds to the current error</exception>
        internal ushort RunUShortCallback(ErrorDispatcher.UShortCallback method, object target)
        {
            ThrowIfTargetReleased(method, target);
            lock (_disconnectLockObject)
            {
                ushort result = method();
                CheckLastError(method.Method.DeclaringType);
                return result;
            }
        }
        /// <summary>
        /// Calls the method, then checks the state of the _Error
        /// </summary>
        /// <param name="method">The method to call</param>
        /// <exception cref="FlxException">Throws a FlxException version that corresponds to the current error</exception>
        internal string RunStringCallback(ErrorDispatcher.StringCallback method, object target)
        {
            ThrowIfTargetReleased(method, target);
            lock (_disconnectLockObject)
            {
                string result = method();
                CheckLastError(method.Method.DeclaringType);
                return result;
            }
        }
        /// <summary>
        /// Calls the method and checks the state of the _Error if it returns false
        /// </summary>
        /// <param name="method">The method to call</param>
        /// <exception cref="FlxException">Throws a FlxException version that corresponds to the current error</exception>
        internal bool RunBoolCallback(ErrorDispatcher.BoolCallback method, object target)
        {
            ThrowIfTargetReleased(method, target);
            lock (_disconnectLockObject)
            {
                bool result = method();
                if (!result)
                {
                    CheckLastError(method.Method.DeclaringType);
                }
                return result;
            }
        }
        /// <summary>
        /// Calls the method, then checks the state of the _Error
        /// </summary>
        /// <param name="method">The method to call</param>
        /// <exception cref="FlxException">Throws a FlxException version that corresponds to the current error</exception>
        internal uint RunUIntCallback(ErrorDispatcher.UIntCallback method, object target)
        {
            ThrowIfTargetReleased(method, target);
            lock (_disconnectLockObject)
            {
                uint result = method();
                CheckLastError(method.Method.DeclaringType);
                return result;
            }
        }
        /// <summary>
        /// Calls the method, then checks the state of the _Error
        /// </summary>
        /// <param name="method">The method to call</param>
        /// <exception cref="FlxException">Throws a FlxException version that corresponds to the current error</exception>
        internal int RunIntCallback(ErrorDispatcher.IntCallback method, object target)
        {
            ThrowIfTargetReleased(method, target);
            lock (_disconnectLockObject)
            {
                int result = method();
                CheckLastError(method.Method.DeclaringType);
                return result;
            }
        }
        /// <summary>
        /// Releases the current error object.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
            ReleaseResources(true);
        }
        /// <summary>
        /// If disposing equals true, then the current error object is released as well.
        /// </summary>
        /// <param name="disposing">Indicates whether to release managed resources as well.</param>
        protected void ReleaseResources(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }
            if (disposing)
            {
                if (_Error != null)
                {
                    _Error.Dispose();
                    _Error = null;
                }
            }
            isDisposed = true;
            GC.SuppressFinalize(this);
        }
        internal delegate uint UIntCallback();
        internal delegate ushort UShortCallback();
        internal delegate short ShortCallback();
        internal delegate int IntCallback();
        internal delegate IntPtr NIntCallback();
        internal delegate string StringCallback();
        internal delegate bool BoolCallback();
        internal delegate DateTime? DateTimeCallback();
        internal delegate void ActionCallback();
    }
}

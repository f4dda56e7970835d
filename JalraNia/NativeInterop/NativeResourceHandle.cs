/*
 * Opens a native handle from a byte payload when constructed and closes it on dispose, with both
 * native calls going through the provider's RunBoolCallback. Small state objects carry the
 * arguments, because the callback takes no parameters.
 */
namespace NativeInterop {
internal sealed class NativeResourceHandle 
  : NativeHandleBase {

  public NativeResourceHandle(
      IClientContext
      context
     , byte[] payload) 
      : base(context) { 
    var openState = new OpenState {
      Payload = 
        payload,
      Owner = this
    };
    ErrorDispatcher
      provider =
      Provider;
    provider.RunBoolCallback(
      new ErrorDispatcher.BoolCallback(openState.TryOpen), this); }

  protected override void Dispose(bool disposing) {
    var releaseState =
      new ReleaseState {
        Disposing = disposing, 
        Owner = this
      };
    if (isDisposed) { return; }
    // The native close is skipped for a handle that never opened or is already closed, but the
    // base disposal below still runs.
    if (!base.IsInvalid && !base.IsClosed) {
      ErrorDispatcher
        provider = 
        Provider;
      provider.RunBoolCallback(
        new ErrorDispatcher.BoolCallback(releaseState.TryRelease), this);
    }
    HandleBaseDisposer.DisposeBase(
      this, 
      releaseState.Disposing
    );
  }

  private sealed class OpenState {
    public NativeResourceHandle Owner;
    public byte[] Payload;

    public bool TryOpen() {
      // The result is written straight into the owner's handle field through out.
      return Owner.Native.OpenHandle(
        out Owner.handle, 
        Payload, 
        HandleConverter.ToNative(Owner.Provider.ErrorDetails)); } }

  private sealed class ReleaseState {
    public NativeResourceHandle Owner;
    public bool Disposing;

    public bool TryRelease() {
      // Error details are handed to the native close only on an explicit dispose; otherwise
      // IntPtr.Zero is passed.
      return Owner.Native.CloseHandle(
        ref Owner.handle, 
        Disposing ?
          Owner.Provider.ErrorDetails.DangerousGetHandle() : 
            System.IntPtr.Zero); } } } }

using System;
using System.IO;
using VelriVia;
using Xunit;

namespace Omega.Tests.JalraNia
{
    public class ConnectClientTests
    {
        [Fact]
        public void ConnectOptionsAreCheckedAndProductCodesAreTrimmedAndUpperCased()
        {
            string storage = Path.Combine(Path.GetTempPath(), "JalraNiaTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(storage);

            Assert.ThrowsAny<InvalidParameterException>(() => ConnectFactory.GetConnect(new byte[0], storage));
            Assert.ThrowsAny<InvalidParameterException>(() => ConnectFactory.GetConnect(IdentityClient.IdentityData, Path.Combine(storage, "missing", "store")));

            IConnect connect = ConnectFactory.GetConnect(IdentityClient.IdentityData, storage);
            Assert.Null(connect.GetProduct("{ABC}"));
            IProduct product = connect.RegisterProduct(" {abc} ", "1.0", "1033", "win32");
            Assert.Same(product, connect.GetProduct("{ABC}"));
            Assert.Equal("{ABC}", product.Code);
            Assert.Equal("WIN32", product.Platform);

            connect.UnregisterProduct(product);
            Assert.Null(connect.GetProduct("{ABC}"));
            connect.Close();
            Directory.Delete(storage, true);
        }
    }
}

using System;
using Xunit;

// WinForms runs on one thread
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsApplication1.Tests
{
    public class AxCardReaderTests
    {
        [Fact]
        public void CallBeforeTheActiveXControlIsCreatedThrowsInvalidActiveXState()
        {
            var reader = new AxSolviNia.AxCardReader();
            var ex = Assert.ThrowsAny<Exception>(() => reader.GetUniqueNumber());
            Assert.Equal(typeof(AxSolviNia.AxCardReader).BaseType.GetNestedType("InvalidActiveXStateException"), ex.GetType());
        }
    }
}

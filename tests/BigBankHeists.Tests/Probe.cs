using Xunit;
public class Probe { [Fact] public void Works() { Assert.True(true); } }

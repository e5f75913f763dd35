using System;
using Xunit;
using Xunit.Abstractions;

namespace GalviZa.Tests
{
    [Collection("phone")]
    public class Probe
    {
        readonly PhoneFixture f;
        readonly ITestOutputHelper o;
        public Probe(PhoneFixture f, ITestOutputHelper o) { this.f = f; this.o = o; }

        [Fact]
        public void Walk()
        {
            var p = f.Phone;
            o.WriteLine(p.Screen());
            foreach (var s in p.Shown) o.WriteLine("SHOWN: " + s);
            foreach (var c in (Environment.GetEnvironmentVariable("PROBE") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                o.WriteLine("> " + c);
                var sw=System.Diagnostics.Stopwatch.StartNew(); var scr=p.Do(c); o.WriteLine(sw.ElapsedMilliseconds+"ms"); o.WriteLine(scr);
            }
            foreach (var d in p.Dialogs) o.WriteLine("DIALOG: " + d);
            foreach (var e in p.Errors) o.WriteLine("ERR: " + e);
        }
    }
}

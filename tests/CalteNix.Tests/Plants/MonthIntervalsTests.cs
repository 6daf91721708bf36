using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax;
using NUnit.Framework;

namespace CalteNix.Tests.Plants
{
    /// <summary>
    /// A plant's flowering and fruiting months as the label shows them: runs of months as Roman
    /// ranges, a run through December and January joined.
    /// </summary>
    [TestFixture]
    public class MonthIntervalsTests
    {
        [Test]
        public void WholeYearAndRunOverNewYearAreWritten()
        {
            Assert.That(AdditionalTools.CreateIntervals(Enumerable.Range(1, 12).ToList()), Is.EqualTo("I-XII"));
            Assert.That(AdditionalTools.CreateIntervals(new List<int> { 1, 12 }), Is.EqualTo("XII-I"));
        }
    }
}

using Verse;
using Xunit;

// One class, as the map and console are shared. Boomerang: 12 damage, turns 30 a tick. FireBullet: 8 damage.
public class BulletTests
{
    StringWriter log = new();

    /// <summary>
    /// xUnit builds a new instance per test, so each test starts on a fresh map.
    /// </summary>
    public BulletTests() {
        Game.Start();
        Console.SetOut(log);
    }

    [Fact]
    public void BoomerangSpinsDamagesAndFliesBackToTheShooter() {
        Game.Shoot("Boomerang", Game.Target);
        // 100 less the 12 of one hit.
        Assert.Equal(88, Game.Target.HitPoints);
        Assert.False(Game.Target.Incapacitated);
        // 7 ticks of 30; the returning bullet does not turn
        Assert.Contains("(7, 0) turned 210\ndraw at (6, 1) turned 0\n", log.ToString());
        Assert.EndsWith("(0, 1) turned 0\n", log.ToString());
    }

    [Fact]
    public void FireBulletBurnsDamagesAndIncapacitatesThePawnOrHitsTheGround() {
        Game.Shoot("FireBullet", Game.Target);
        Assert.True(Game.Target.Incapacitated);
        // every TicksPerFlightIgnite+1 ticks, and where it lands
        Assert.Equal(["Fire (3, 0)", "Fire (6, 0)", "Ash (7, 0)", "Fire (7, 0)"], Find.ThingGrid.things.Skip(2).Select(t => $"{t.def.defName} {t.Position}"));
        Game.Shoot("FireBullet", new IntVec3(7, 3));
        // Still 100 less 8: the ground shot harms no pawn.
        Assert.Equal(92, Game.Target.HitPoints);
        Assert.Contains("BulletImpactGround at (7, 3)\ndirt at (7, 3)", log.ToString());
    }
}

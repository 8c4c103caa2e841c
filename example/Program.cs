// The game's part: shoots each bullet named in args at a pawn and at a cell, and prints the map.
using System.Reflection;
using Verse;

Game.Start();
foreach (var bullet in args) {
    // Game.Target converts to a target holding the pawn and its cell (7, 0); (7, 3) converts to a
    // bare cell with no thing.
    foreach (var aim in new TargetInfo[] { Game.Target, new IntVec3(7, 3) }) {
        Console.WriteLine($"== {bullet} at {aim.Cell}");
        Game.Shoot(bullet, aim);
        // Things persist between shots, so each listing also shows what earlier shots spawned or
        // damaged.
        foreach (var t in Find.ThingGrid.things)
            Console.WriteLine($"{t.def.defName} at {t.Position}, {t.HitPoints} hp{(t is Pawn p && p.Incapacitated ? ", incapacitated" : "")}");
    }
}

public static class Game
{
    public static Pawn Shooter, Target;

    public static void Start() {
        // The mod assembly is loaded before Defs.xml so that DefDatabase can find the mod's
        // thingClass types by name.
        Assembly.Load("Extended_Bullet");
        DefDatabase.Load(Path.Combine(AppContext.BaseDirectory, "Defs.xml"));
        Find.ThingGrid = new();
        Shooter = (Pawn)GenSpawn.Spawn(ThingDef.Named("Human"), new IntVec3(0, 1));
        Target = (Pawn)GenSpawn.Spawn(ThingDef.Named("Human"), new IntVec3(7, 0));
    }

    public static void Shoot(string bullet, TargetInfo aim) {
        ((Projectile)GenSpawn.Spawn(ThingDef.Named(bullet), Shooter.Position)).Launch(Shooter, aim, null);
        // Ticks the whole map until no projectile is left on it.
        while (Find.ThingGrid.things.Any(t => t is Projectile)) {
            // The list is copied first because Tick can destroy or spawn things.
            foreach (var t in Find.ThingGrid.things.ToList()) {
                t.Tick();
                t.Draw();
            }
        }
    }
}

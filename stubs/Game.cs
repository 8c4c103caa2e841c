// Stand-in for RimWorld and UnityEngine: the members that the mod, example/ and tests/ call.
using System.Xml.Linq;
using UnityEngine;
using Verse;

namespace UnityEngine
{
    public struct Vector2 { public static Vector2 zero; }
    public record struct Vector3(float x, float y, float z) {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    }
    public record struct Quaternion(Vector3 eulerAngles);
    public record struct Matrix4x4(Vector3 pos, Quaternion rot) {
        /// <summary>
        /// SetTRS ignores the scale argument and keeps only position and rotation, unlike Unity,
        /// which builds a full transform matrix.
        /// </summary>
        public void SetTRS(Vector3 p, Quaternion q, Vector3 s) => (pos, rot) = (p, q);
    }
    public class Mesh { }
    public class Material { }
    public static class Graphics {
        /// <summary>
        /// DrawMesh prints the matrix position and y rotation instead of rendering, unlike Unity;
        /// the tests read these printed lines from the console.
        /// </summary>
        public static void DrawMesh(Mesh mesh, Matrix4x4 m, Material mat, int layer) => Console.WriteLine($"draw at ({m.pos.x}, {m.pos.z}) turned {m.rot.eulerAngles.y}");
    }
    public static class Random {
        /// <summary>
        /// This float Range can return min but never max, while Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min);
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }
}

namespace Verse
{
    public record struct IntVec3(int x, int z) {
        public override string ToString() => $"({x}, {z})";
    }
    public class Def { public string defName; }
    public class DamageDef : Def { }
    public class ProjectileProperties { public DamageDef damageDef; public int damageAmountBase; }
    public class ThingDef : Def {
        public Type thingClass = typeof(Thing);
        public ProjectileProperties projectile;
        public SoundDef soundBulletHit;
        public static ThingDef Named(string defName) => (ThingDef)DefDatabase.Named(defName);
    }
    public class SoundDef : Def {
        public static SoundDef Named(string defName) => (SoundDef)DefDatabase.Named(defName);
    }
    public static class DefDatabase {
        static Dictionary<string, Def> defs = new();
        public static Def Named(string defName) => defs[defName];
        public static void Load(string path) {
            foreach (var e in XElement.Load(path).Elements()) {
                var def = (Def)Read(ResolveType(e.Attribute("Class")?.Value ?? "Verse." + e.Name), e);
                defs[def.defName] = def;
            }
        }
        static Type ResolveType(string name) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
        static object Read(Type type, XElement e) {
            var o = Activator.CreateInstance(type);
            foreach (var c in e.Elements()) {
                var f = type.GetField(c.Name.LocalName);
                var t = f.FieldType;
                f.SetValue(o, t == typeof(Type) ? ResolveType(c.Value) : t.IsSubclassOf(typeof(Def)) ? Named(c.Value)
                    : c.HasElements ? Read(t, c) : Convert.ChangeType(c.Value, t));
            }
            return o;
        }
    }
    public class Thing {
        public ThingDef def;
        public IntVec3 Position;
        public int rotation, HitPoints = 100;
        public virtual void SpawnSetup() { }
        public virtual void Tick() { }
        public virtual void Draw() { }
        public Vector3 ExactPosition => new(Position.x, 0, Position.z);
        public Vector3 DrawPos => ExactPosition;
        public Material DrawMat(int rot) => new();
        public void TakeDamage(DamageInfo d) { if (d.Def != RimWorld.DamageTypeDefOf.Stun) HitPoints -= d.Amount; }
        public void Destroy() => Find.ThingGrid.things.Remove(this);
    }
    public class Pawn_HealthTracker { public bool forcedIncap; public void ForceIncap() => forcedIncap = true; }
    public class Pawn : Thing {
        public Pawn_HealthTracker healthTracker = new();
        public bool Incapacitated => healthTracker.forcedIncap || HitPoints <= 0;
    }
    public record struct TargetInfo(Thing Thing, IntVec3 Cell) {
        public static implicit operator TargetInfo(Thing t) => new(t, t.Position);
        public static implicit operator TargetInfo(IntVec3 c) => new(null, c);
    }
    public class Projectile : Thing {
        protected Thing launcher, equipment;
        protected bool landed;
        TargetInfo target;
        public void Launch(Thing launcher, TargetInfo targ, Thing equipment) => (this.launcher, target, this.equipment) = (launcher, targ, equipment);
        public Quaternion ExactRotation => float.RadiansToDegrees(MathF.Atan2(target.Cell.x - launcher.Position.x, target.Cell.z - launcher.Position.z)).ToQuat();
        public override void Tick() {
            var c = target.Cell;
            Position = new(Position.x + Math.Sign(c.x - Position.x), Position.z + Math.Sign(c.z - Position.z));
            if (Position == c) Impact(target.Thing);
        }
        protected virtual void Impact(Thing hitThing) => Destroy();
    }
    public record struct BodyPartDamageInfo(object Height, object Depth);
    public record struct DamageInfo(DamageDef Def, int Amount, Thing Instigator, float Angle = 0, BodyPartDamageInfo Part = default, Thing Source = null);
    public class ThingGrid {
        public List<Thing> things = new();
        public Thing ThingAt(IntVec3 c, ThingDef def) => things.Find(t => t.Position == c && t.def == def);
    }
    public static class Find { public static ThingGrid ThingGrid = new(); }
    public static class GenSpawn {
        public static Thing Spawn(ThingDef def, IntVec3 c) {
            var t = (Thing)Activator.CreateInstance(def.thingClass);
            t.def = def; t.Position = c;
            Find.ThingGrid.things.Add(t);
            t.SpawnSetup();
            return t;
        }
    }
    public static class Rand { public static float Value => System.Random.Shared.NextSingle(); }
    public static class Altitudes { public static Vector3 AltIncVect = new(0, .05f, 0); }
    public static class Gen { public static Quaternion ToQuat(this float angle) => new(new(0, angle, 0)); }
    /// <summary>
    /// MakeShotHitDirt only prints the location instead of showing a dirt effect.
    /// </summary>
    public static class MoteMaker { public static void MakeShotHitDirt(Vector3 loc) => Console.WriteLine($"dirt at ({loc.x}, {loc.z})"); }
}

namespace Verse.Sound
{
    /// <summary>
    /// PlayOneShot prints the sound's name and cell instead of playing it.
    /// </summary>
    public static class SoundStarter { public static void PlayOneShot(this SoundDef sound, IntVec3 c) => Console.WriteLine($"{sound.defName} at {c}"); }
}

namespace VerseBase
{
    public static class MeshPool { public static Mesh plane10 = new(); }
}

namespace RimWorld
{
    public static class DamageTypeDefOf { public static DamageDef Stun => (DamageDef)DefDatabase.Named("Stun"); }
    public static class FireUtility {
        public static void TryStartFireIn(IntVec3 c, float fireSize) {
            if (Find.ThingGrid.ThingAt(c, ThingDef.Named("Fire")) == null) GenSpawn.Spawn(ThingDef.Named("Fire"), c);
        }
    }
}

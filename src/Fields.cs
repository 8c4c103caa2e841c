/*
 * Declares fields only: settings on NewThingDefs and the per-bullet state of Ex_Bullet, whose
 * static HitGroundSound is the one field shared by every bullet.
 */
using UnityEngine;
using Verse;

namespace Extended_Bullet
{
    internal partial class NewThingDefs
    {
        public float RotationSpeed;
        public bool ReturnToOwner, DmgEffOnImpact, TryIgnite, IgniteOnFlight;
        public string ReturnThingdef, ThingDefOnImpact;
        public int TicksPerFlightIgnite, IncapChance;
    }

    public partial class Ex_Bullet
    {
        static SoundDef HitGroundSound;
        const float StunChance = 0.1f;
        Vector2 curDrawOffset;
        float CurRotationInt, Rspeed;
        string ProjThingDef, impactThingdef;
        bool BoomerangMode, DmgEffOnImpact, IgniteThing, IgniteOnFlight;
        int Flameticks, TperIgnite, ImpactIncap;
    }
}

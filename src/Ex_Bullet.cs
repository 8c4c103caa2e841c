/*
 * Defines a projectile with extra behaviours, each switched on by a field of a custom def
 * subclass: spinning in flight, starting fires along its path, sending a second projectile back,
 * dealing direct damage with a chance to stun, spawning a thing where it lands, igniting that cell
 * and forcing incapacitation. The def subclass sets defaults in its constructor. When the bullet
 * spawns, SpawnSetup copies any non-default def values into instance fields. Tick advances the
 * spin angle and the flight-fire counter, Draw renders with that angle, and Impact reads the
 * remaining fields in a fixed order once the bullet lands.
 */
using RimWorld;
using UnityEngine;
using Verse;
using Verse.Sound;
using VerseBase;

namespace Extended_Bullet
{
    internal partial class NewThingDefs : ThingDef
    {
        /// <summary>
        /// Defaults for the def fields the bullet reads; any field the XML leaves out keeps this
        /// value, which matches the bullet's own default, so an unset field turns nothing on.
        /// </summary>
        public NewThingDefs() {
            RotationSpeed = 0;
            ReturnToOwner = false;
            ReturnThingdef = null;
            ThingDefOnImpact = null;
            DmgEffOnImpact = false;
            TryIgnite = false;
            IgniteOnFlight = false;
            TicksPerFlightIgnite = 15;
            IncapChance = 0;
        }
    }
        
   
    public partial class Ex_Bullet : Projectile
    {
        static Ex_Bullet() {
            // One sound shared by every instance, played when direct damage finds no thing on the
            // cell.
            HitGroundSound = SoundDef.Named("BulletImpactGround");
        }

        public Ex_Bullet() {
            curDrawOffset = Vector2.zero;
            CurRotationInt = 0f;
            Rspeed = 0;
            ProjThingDef = null;
            BoomerangMode = false;
            impactThingdef = null;
            DmgEffOnImpact = false;
            IgniteThing = false;
            IgniteOnFlight = false;
            Flameticks = 0;
            TperIgnite = 15;
            ImpactIncap = 0;
        }

        public override void SpawnSetup() {
            base.SpawnSetup();
            // Reads the def once per spawn; until then every feature stays at the off value set in
            // the constructor.
            ReadFromXML();
        }

        public override void Tick() {
            base.Tick();
            // The counter climbs by one per tick until it equals TperIgnite, then a fire is tried
            // and the counter resets, so with the default 15 a fire attempt happens every 16
            // ticks; a counter already above the limit resets without a fire.
            if (IgniteOnFlight) {
                if (Flameticks > TperIgnite) {
                    Flameticks = 0;
                }
                else if (Flameticks < TperIgnite) {
                    Flameticks++;
                }
                else if (Flameticks >= TperIgnite) {
                    FireUtility.TryStartFireIn(Position, Random.Range(.2f, .6f));
                    Flameticks = 0;
                }
            }
            // The angle grows by Rspeed each tick, e.g. Rspeed 10 gives 100 after ten ticks; Draw
            // uses this angle in place of the flight direction.
            CurRotationInt += Rspeed;
        }

        public override void Draw() {
            var matrix = new Matrix4x4();
            var scale = new Vector3(1f, 1f, 1f);
            matrix.SetTRS(DrawPos + Altitudes.AltIncVect, CurRotationInt.ToQuat(), scale);
            Graphics.DrawMesh(MeshPool.plane10, matrix, DrawMat(rotation), 0);
        }

        protected override void Impact(Thing hitThing)
        {
            landed = true;
            base.Impact(hitThing);
            if (BoomerangMode && ProjThingDef != null) {
                // A thing of this bullet's own def already on the cell stops the return shot.
                var spawnedBullet = Find.ThingGrid.ThingAt(Position, ThingDef.Named(def.defName));
                if (spawnedBullet == null) {
                    // The return def must spawn an Ex_Bullet, since the result is cast; it is
                    // launched with this bullet and the original launcher as arguments.
                    var returningBullet = (Ex_Bullet)GenSpawn.Spawn(ThingDef.Named(ProjThingDef), Position);
                    returningBullet.Launch(this, launcher, null);
                }
                if (DmgEffOnImpact) {
                    if (hitThing != null)
                    {
                        var dam = def.projectile.damageAmountBase;
                        var BPDI = new BodyPartDamageInfo(null, null);
                        var dinfo = new DamageInfo(def.projectile.damageDef, dam, launcher, ExactRotation.eulerAngles.y, BPDI, equipment);
                        hitThing.TakeDamage(dinfo);
                        hitThing.def.soundBulletHit.PlayOneShot(Position);
                        if (hitThing as Pawn != null && !((Pawn)hitThing).Incapacitated)
                        {
                            if (Rand.Value < StunChance)
                            {
                                hitThing.TakeDamage(new DamageInfo(DamageTypeDefOf.Stun, 10, launcher));
                            }
                        }
                    }
                    else
                    {
                        HitGroundSound.PlayOneShot(Position);
                        MoteMaker.MakeShotHitDirt(ExactPosition);
                    }
                }
            }

            // Direct damage happens in either mode, but only when DmgEffOnImpact is set; this
            // block covers non-boomerang bullets and the block above covers boomerang ones.
            if (!BoomerangMode && DmgEffOnImpact){
                if (hitThing != null)
                {
                    var dam = def.projectile.damageAmountBase;
                    var BPDI = new BodyPartDamageInfo(null, null);
                    var dinfo = new DamageInfo(def.projectile.damageDef, dam, launcher, ExactRotation.eulerAngles.y, BPDI, equipment);
                    hitThing.TakeDamage(dinfo);
                    hitThing.def.soundBulletHit.PlayOneShot(Position);
                    var hitPawn = hitThing as Pawn;
                    // Extra stun damage of 10 only for pawns still standing, with probability
                    // StunChance.
                    if (hitPawn != null && !hitPawn.Incapacitated)
                    {
                        if (Rand.Value < StunChance)
                        {
                            hitThing.TakeDamage(new DamageInfo(DamageTypeDefOf.Stun, 10, launcher));
                        }
                    }
                }
                else
                {
                    HitGroundSound.PlayOneShot(Position);
                    MoteMaker.MakeShotHitDirt(ExactPosition);
                }
            }

            if (impactThingdef != null) {
                GenSpawn.Spawn(ThingDef.Named(impactThingdef), Position);
            }

            if (IgniteThing) {
                FireUtility.TryStartFireIn(Position, Random.Range(.2f, .6f));
            }

            if (ImpactIncap > 0) {
                // Integer Range excludes its upper bound, so rand runs from 1 to 100 and
                // ImpactIncap acts as a percent: 25 forces incapacitation for 25 of the 100
                // values.
                int rand = Random.Range(1, 101);
                var impacted = hitThing as Pawn;
                if (impacted != null && rand <= ImpactIncap && impacted.Incapacitated == false) {
                    impacted.healthTracker.ForceIncap();
                }
            }
        }
        private void NextBounceTarget()
        {
        }

        private void PawnSpawnStuff()
        {
        }

        private void ReadFromXML() {
            // A def of any other type leaves every feature off.
            var extended = def as NewThingDefs;
            if (extended != null) {
                if (extended.RotationSpeed != 0)
                    Rspeed = extended.RotationSpeed;
                // Return mode needs both the flag and a def name; either one alone leaves it off.
                if (extended.ReturnThingdef != null && extended.ReturnToOwner) {
                    BoomerangMode = true;
                    ProjThingDef = extended.ReturnThingdef;
                }
                if (extended.DmgEffOnImpact) {
                    DmgEffOnImpact = true;
                }
                if (extended.ThingDefOnImpact != null) {
                    impactThingdef = extended.ThingDefOnImpact;
                }
                if (extended.TryIgnite) {
                    IgniteThing = true;
                }
                if (extended.IgniteOnFlight) {
                    IgniteOnFlight = true;
                    // The tick interval is copied only when flight fires are on; otherwise the
                    // bullet keeps its default of 15.
                    TperIgnite = extended.TicksPerFlightIgnite;
                }
                if (extended.IncapChance > 0) {
                    ImpactIncap = extended.IncapChance;
                }
            }
        }
    }
}

// Stand-in for the game's script API (ScriptHookVDotNet v2), written for running the script
// outside the game; this is not the real library.
using System;
using System.Collections.Generic;
using System.Globalization;
using GTA.Math;
using GTA.Native;

namespace GTA
{
    public struct Model : IEquatable<Model>
    {
        private readonly string name;
        public Model(string name) { this.name = name; }

        public string Name => name ?? "";
        public int Hash => Game.GenerateHash(Name);
        // Every non-empty name counts as a model the game has.
        public bool IsValid => Name.Length > 0;
        public bool IsInCdImage => IsValid;
        public bool IsLoaded => IsValid && GameState.LoadedModels.Contains(Name);

        /// <summary>
        /// The timeout is ignored and a valid model loads at once, so this always returns IsValid;
        /// in ScriptHookVDotNet the call waits up to the timeout for the model to load and returns
        /// whether it did.
        /// </summary>
        public bool Request(int timeout)
        {
            if (IsValid) GameState.LoadedModels.Add(Name);
            return IsValid;
        }

        public static implicit operator Model(string name) => new Model(name);
        public static bool operator ==(Model a, Model b) => string.Equals(a.Name, b.Name, StringComparison.OrdinalIgnoreCase);
        public static bool operator !=(Model a, Model b) => !(a == b);
        public bool Equals(Model other) => this == other;
        public override bool Equals(object obj) => obj is Model m && this == m;
        public override int GetHashCode() => Name.ToLowerInvariant().GetHashCode();
        public override string ToString() => Name;
    }

    public abstract class Entity
    {
        internal Vector3 pos, rot, attachOffset, attachRot;
        internal Entity parent;
        internal Blip blip;
        internal bool deleted;

        protected Entity(Model model, Vector3 position, Vector3 rotation, int health)
        {
            Handle = GameState.NewHandle();
            Model = model;
            pos = position;
            rot = rotation;
            Health = health;
            GameState.Entities.Add(this);
        }

        public int Handle { get; }
        public Model Model { get; }
        public bool IsVisible { get; set; } = true;
        public bool HasCollision { get; set; } = true;
        public bool FreezePosition { get; set; }
        public bool IsInvincible { get; set; }
        public virtual int Health { get; set; }
        public bool IsAlive => Health > 0;
        public bool IsDead => !IsAlive;
        public Entity AttachedTo => parent;
        public Blip CurrentBlip => blip != null && blip.Exists() ? blip : null;

        // An attached entity sits at the parent's position plus the offset turned by the
        // parent's heading; setting Position or Rotation on it changes nothing, as in the game.
        public Vector3 Position
        {
            get => WorldPosition;
            set
            {
                if (parent != null) return;
                Vector3 old = WorldPosition;
                OnMoved();
                pos = value;
                if (this == GameState.Player?.Character && old.DistanceTo(value) > 0.01f)
                    GameState.Log("teleport", GameState.Fmt(value));
            }
        }

        public Vector3 Rotation
        {
            get => WorldRotation;
            set { if (parent == null) rot = value; }
        }

        public float Heading
        {
            get => Rotation.Z;
            set { if (parent == null) rot.Z = value; }
        }

        internal virtual Vector3 WorldPosition => parent != null ? parent.WorldPosition + Turn(attachOffset, parent.WorldRotation.Z) : pos;
        internal virtual Vector3 WorldRotation => parent != null ? parent.WorldRotation + attachRot : rot;
        internal virtual void OnMoved() { }

        // Rotates x/y about Z by the heading in degrees (heading 0 looks along +Y).
        internal static Vector3 Turn(Vector3 v, float heading)
        {
            double r = heading * System.Math.PI / 180.0, c = System.Math.Cos(r), s = System.Math.Sin(r);
            return new Vector3((float)(v.X * c - v.Y * s), (float)(v.X * s + v.Y * c), v.Z);
        }

        public bool Exists() => !deleted;

        public void Delete()
        {
            if (deleted) return;
            deleted = true;
            OnDeleted();
            foreach (Entity child in GameState.Entities.ToArray())
                if (child.parent == this) child.Detach();
            GameState.Entities.Remove(this);
            blip?.Remove();
        }

        internal virtual void OnDeleted() { }

        /// <summary>
        /// boneIndex is ignored: the child is placed relative to the parent's origin, and only the
        /// parent's heading turns the offset, not its pitch or roll. For example, offset (1, 0, 0)
        /// on a parent with heading 90 puts the child at the parent's position plus (0, 1, 0). The
        /// game attaches to the given bone and follows the parent's full rotation.
        /// </summary>
        public void AttachTo(Entity entity, int boneIndex, Vector3 position, Vector3 rotation)
        {
            if (entity == null || !entity.Exists() || entity == this) return;
            parent = entity;
            attachOffset = position;
            attachRot = rotation;
        }

        public void Detach()
        {
            if (parent == null) return;
            pos = WorldPosition;
            rot = WorldRotation;
            parent = null;
        }

        public Blip AddBlip()
        {
            blip?.Remove();
            blip = new Blip(Vector3.Zero, this);
            return blip;
        }

        public override string ToString() => GetType().Name + " " + Model.Name + " #" + Handle;
    }

    public sealed class Prop : Entity
    {
        internal Prop(Model model, Vector3 position, Vector3 rotation) : base(model, position, rotation, 1000) { }
    }

    public sealed class Vehicle : Entity
    {
        internal readonly Dictionary<VehicleSeat, Ped> seats = new Dictionary<VehicleSeat, Ped>();
        internal static readonly VehicleSeat[] SeatOrder = { VehicleSeat.Driver, VehicleSeat.Passenger, VehicleSeat.LeftRear, VehicleSeat.RightRear };

        internal Vehicle(Model model, Vector3 position, float heading) : base(model, position, new Vector3(0f, 0f, heading), 1000) { }

        public VehicleLockStatus LockStatus { get; set; } = VehicleLockStatus.Unlocked;

        public Ped GetPedOnSeat(VehicleSeat seat) => seats.TryGetValue(seat, out Ped p) ? p : null;

        internal VehicleSeat FreeSeat()
        {
            foreach (VehicleSeat s in SeatOrder) if (!seats.ContainsKey(s)) return s;
            return VehicleSeat.Any;
        }

        // Seats the ped now; whoever sat there is put out beside the vehicle.
        internal void Seat(Ped ped, VehicleSeat seat)
        {
            if (seat == VehicleSeat.Any) seat = FreeSeat();
            if (seat == VehicleSeat.Any || deleted) return;
            ped.Unseat(false);
            ped.Detach();
            Ped old = GetPedOnSeat(seat);
            if (old != null && old != ped) old.Unseat(true);
            seats[seat] = ped;
            ped.vehicle = this;
            ped.seat = seat;
        }

        internal override void OnDeleted()
        {
            foreach (Ped p in new List<Ped>(seats.Values)) p.Unseat(false);
        }
    }

    public sealed class Animation
    {
        public string Dictionary, Name;
        public int StartTime;
        public override string ToString() => Dictionary + "/" + Name;
    }

    public sealed class PedTask
    {
        public string Name;
        public Entity Target;
        public Vector3 TargetPosition;
        public VehicleSeat Seat;
        public int StartTime;

        public override string ToString()
        {
            if (Name == "EnterVehicle") return Name + " " + Target + " " + Seat;
            if (Target != null) return Name + " " + Target;
            return Name == "RunTo" || Name == "GoTo" ? Name + " " + GameState.Fmt(TargetPosition) : Name;
        }
    }

    public sealed class Ped : Entity
    {
        internal Vehicle vehicle;
        internal VehicleSeat seat;
        // Slot -> (drawable, texture), for clothes and for props.
        internal readonly Dictionary<int, int[]> components = new Dictionary<int, int[]>(), props = new Dictionary<int, int[]>();
        private int health;

        internal Ped(Model model, Vector3 position, float heading) : base(model, position, new Vector3(0f, 0f, heading), 200)
        {
            Weapons = new WeaponCollection();
            Task = new Tasks(this);
        }

        public WeaponCollection Weapons { get; }
        public Tasks Task { get; }
        public PedTask CurrentTask { get; internal set; }
        public Animation CurrentAnimation { get; internal set; }
        public int RelationshipGroup { get; set; }
        // The host sets this; nothing in the stand-in shoots.
        public bool IsShooting { get; set; }
        public bool OutfitRandomized { get; private set; }
        public Vehicle CurrentVehicle => vehicle;

        // A dead ped drops whatever it was doing.
        public override int Health
        {
            get => health;
            set { health = value; if (value <= 0) { CurrentTask = null; CurrentAnimation = null; } }
        }

        public bool IsInVehicle() => vehicle != null;
        public bool IsInVehicle(Vehicle v) => v != null && vehicle == v;

        public void SetIntoVehicle(Vehicle v, VehicleSeat s)
        {
            if (v != null && v.Exists()) v.Seat(this, s);
        }

        /// <summary>
        /// This is true only while this ped is alive, its current task is named
        /// FightAgainstHatedTargets, and the target is the player's character; an attack on any
        /// other ped never counts. The game instead asks its combat AI whether the ped is fighting
        /// that target.
        /// </summary>
        public bool IsInCombatAgainst(Ped target) =>
            IsAlive && CurrentTask?.Name == "FightAgainstHatedTargets" && target != null && target == GameState.Player.Character;

        // Picks no random numbers, so it does not shift GET_RANDOM_INT_IN_RANGE sequences.
        public void RandomizeOutfit()
        {
            OutfitRandomized = true;
            for (int slot = 0; slot < 12; slot++)
                if (!components.ContainsKey(slot)) components[slot] = new[] { 0, 0 };
        }

        internal override Vector3 WorldPosition => vehicle != null ? vehicle.WorldPosition : base.WorldPosition;
        internal override Vector3 WorldRotation => vehicle != null ? vehicle.WorldRotation : base.WorldRotation;
        internal override void OnMoved() => Unseat(false);
        internal override void OnDeleted() => Unseat(false);

        // Takes the ped out of its vehicle, at the vehicle or 2 m beside it on its own side.
        internal void Unseat(bool beside)
        {
            if (vehicle == null) return;
            Vehicle v = vehicle;
            bool right = seat == VehicleSeat.Passenger || seat == VehicleSeat.RightRear;
            v.seats.Remove(seat);
            vehicle = null;
            pos = v.WorldPosition + (beside ? Turn(new Vector3(right ? 2f : -2f, 0f, 0f), v.WorldRotation.Z) : Vector3.Zero);
            rot = new Vector3(0f, 0f, v.WorldRotation.Z);
        }

        internal void SetVariation(bool prop, int slot, int drawable, int texture) =>
            (prop ? props : components)[slot] = new[] { drawable, texture };

        internal int GetVariation(bool prop, int slot, int index) =>
            (prop ? props : components).TryGetValue(slot, out int[] v) ? v[index] : (prop ? -1 : 0);

        internal void PlayAnim(string dict, string name)
        {
            CurrentTask = new PedTask { Name = "PlayAnim", StartTime = GameState.GameTime };
            CurrentAnimation = new Animation { Dictionary = dict, Name = name, StartTime = GameState.GameTime };
        }

        // One step of the few tasks that move the ped, as the game's AI would.
        internal void Step(int ms)
        {
            PedTask t = CurrentTask;
            if (t == null || deleted || IsDead || FreezePosition || parent != null || vehicle != null) return;
            if (t.Name == "RunTo") { if (Walk(t.TargetPosition, 5f, ms, 1f)) CurrentTask = null; }
            else if (t.Name == "GoTo")
            {
                if (t.Target != null && !t.Target.Exists()) { CurrentTask = null; return; }
                if (Walk(t.Target != null ? t.Target.Position : t.TargetPosition, 1.5f, ms, 1f)) CurrentTask = null;
            }
            else if (t.Name == "EnterVehicle")
            {
                var v = t.Target as Vehicle;
                if (v == null || !v.Exists()) { CurrentTask = null; return; }
                if (Walk(v.Position, 5f, ms, 2f))
                {
                    Ped other = v.GetPedOnSeat(t.Seat);
                    if (other == null || other == this) { v.Seat(this, t.Seat); CurrentTask = null; }
                }
            }
        }

        // Moves toward target; true once within stopDistance.
        private bool Walk(Vector3 target, float speed, int ms, float stopDistance)
        {
            Vector3 d = target - pos;
            float dist = d.Length();
            if (dist <= stopDistance) return true;
            float step = System.Math.Min(speed * ms / 1000f, dist);
            pos = pos + d * (step / dist);
            if (d.X != 0f || d.Y != 0f)
                rot.Z = (float)((System.Math.Atan2(-d.X, d.Y) * 180.0 / System.Math.PI + 360.0) % 360.0);
            return dist - step <= stopDistance;
        }
    }

    public sealed class Tasks
    {
        private readonly Ped ped;
        internal Tasks(Ped ped) { this.ped = ped; }

        // A new task replaces the previous one, an animation included; a dead ped takes none.
        private void Set(string name, Entity target = null, Vector3 position = default(Vector3), VehicleSeat seat = VehicleSeat.Any)
        {
            if (ped.IsDead) return;
            ped.CurrentTask = new PedTask { Name = name, Target = target, TargetPosition = position, Seat = seat, StartTime = GameState.GameTime };
            ped.CurrentAnimation = null;
        }

        /// <summary>
        /// The duration and radius arguments of these tasks are ignored. A task stays until another
        /// task, ClearAll, LeaveVehicle or death replaces it; only Ped.Step ends RunTo, GoTo and
        /// EnterVehicle on arrival.
        /// </summary>
        public void UseMobilePhone(int duration) => Set("UseMobilePhone");
        public void Cower(int duration) => Set("Cower");
        public void FightAgainstHatedTargets(float radius) => Set("FightAgainstHatedTargets");
        public void AimAt(Entity target, int duration) => Set("AimAt", target);
        public void RunTo(Vector3 position) => Set("RunTo", null, position);
        public void GoTo(Vector3 position) => Set("GoTo", null, position);
        public void GoTo(Entity target) => Set("GoTo", target);
        public void EnterVehicle(Vehicle vehicle, VehicleSeat seat) => Set("EnterVehicle", vehicle, default(Vector3), seat);

        public void ClearAll()
        {
            ped.CurrentTask = null;
            ped.CurrentAnimation = null;
        }

        // Done at once: the ped ends up 2 m beside the vehicle.
        public void LeaveVehicle()
        {
            if (ped.IsDead) return;
            ped.Unseat(true);
            ped.CurrentTask = null;
            ped.CurrentAnimation = null;
        }
    }

    public sealed class Weapon
    {
        internal Weapon(WeaponHash hash) { Hash = hash; }
        public WeaponHash Hash { get; }
        public int Ammo { get; set; }
        public HashSet<WeaponComponent> Components { get; } = new HashSet<WeaponComponent>();

        public void SetComponent(WeaponComponent component, bool on)
        {
            if (on) Components.Add(component); else Components.Remove(component);
        }
    }

    public sealed class WeaponCollection
    {
        private readonly Dictionary<WeaponHash, Weapon> owned = new Dictionary<WeaponHash, Weapon>();

        internal WeaponCollection()
        {
            Current = owned[WeaponHash.Unarmed] = new Weapon(WeaponHash.Unarmed);
        }

        public Weapon Current { get; private set; }
        public bool HasWeapon(WeaponHash hash) => owned.ContainsKey(hash);

        // A hash that names no weapon (such as 0) gives nothing, as in the game.
        public Weapon Give(WeaponHash hash, int ammoCount, bool equipNow, bool isAmmoLoaded)
        {
            if (!Enum.IsDefined(typeof(WeaponHash), hash)) return null;
            if (!owned.TryGetValue(hash, out Weapon w)) owned[hash] = w = new Weapon(hash);
            w.Ammo += ammoCount;
            if (equipNow) Current = w;
            return w;
        }

        // Draws the weapon if the ped has it.
        public bool Select(WeaponHash hash)
        {
            if (!owned.TryGetValue(hash, out Weapon w)) return false;
            Current = w;
            return true;
        }
    }

    public sealed class Blip
    {
        private readonly Entity entity;
        private Vector3 pos;
        private bool removed;

        internal Blip(Vector3 position, Entity entity)
        {
            Handle = GameState.NewHandle();
            pos = position;
            this.entity = entity;
            GameState.Blips.Add(this);
        }

        public int Handle { get; }
        // A blip made by Entity.AddBlip follows its entity.
        public Vector3 Position { get => entity != null ? entity.Position : pos; set => pos = value; }
        public BlipSprite Sprite { get; set; } = BlipSprite.Standard;
        public BlipColor Color { get; set; } = BlipColor.White;
        public string Name { get; set; }
        public bool ShowRoute { get; set; }
        public bool IsShortRange { get; set; }
        public Entity Entity => entity;

        public bool Exists() => !removed;

        public void Remove()
        {
            if (removed) return;
            removed = true;
            GameState.Blips.Remove(this);
            if (entity != null && entity.blip == this) entity.blip = null;
        }

        public override string ToString() =>
            (Name ?? "(no name)") + " at " + GameState.Fmt(Position) + " sprite " + (int)Sprite + " colour " + Color.ToString();
    }

    public sealed class Player
    {
        private int wanted;
        internal Player() { }

        public Ped Character { get; internal set; }
        public int WantedLevel { get => wanted; set => wanted = System.Math.Max(0, System.Math.Min(5, value)); }
        /// <summary>
        /// This is a plain field that starts at 10000 and keeps whatever is set; ScriptHookVDotNet
        /// reads and writes the current character's cash stat instead.
        /// </summary>
        public int Money { get; set; } = 10000;
        public bool CanControlCharacter { get; set; } = true;
        public bool IsDead => Character.IsDead;
    }
}

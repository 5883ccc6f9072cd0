namespace ParticlePlayground {

    #region Playground Particles enums

    /// <summary>
    /// Indicate if source and target are 2D or 3D.
    /// </summary>
    public enum COLLISIONTYPEC {
        /// <summary>
        /// Unity stores enum fields by their integer value, and these members take implicit values
        /// from their position. Inserting or reordering a member here or in the enums below changes
        /// what saved settings mean.
        /// </summary>
        Physics3D,
        Physics2D
    }

    /// <summary>
    /// Color method.
    /// </summary>
    public enum COLORMETHOD {
        Lifetime,
        ParticleArray
    }

    /// <summary>
    /// Color source.
    /// </summary>
    public enum COLORSOURCEC {
        Source,
        LifetimeColor,
        LifetimeColors
    }

    /// <summary>
    /// Event broadcast type.
    /// </summary>
    public enum EVENTBROADCASTC {
        Target,
        EventListeners,
        Both
    }

    /// <summary>
    /// Event inheritance type.
    /// </summary>
    public enum EVENTINHERITANCEC {
        User,
        Particle,
        Source
    }

    /// <summary>
    /// Event type.
    /// </summary>
    public enum EVENTTYPEC {
        Birth,
        Death,
        Collision,
        Time
    }

    /// <summary>
    /// Frame type.
    /// </summary>
    public enum FrameType {
        Start,
        Middle,
        End
    }

    /// <summary>
    /// Source type enum.
    /// </summary>
    public enum SOURCEC {
        State,
        Transform,
        WorldObject,
        SkinnedWorldObject,
        Script,
        Paint,
        Projection,
        Spline
    }

    /// <summary>
    /// Origin point of the PlaygroundC.
    /// </summary>
    public enum PLAYGROUNDORIGINC {
        /// <summary>
        /// The nine origins form a 3x3 grid in row order, so value = row * 3 + column. For example,
        /// BottomCenter is 2 * 3 + 1 = 7.
        /// </summary>
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    /// <summary>
    /// How are the emission points set.
    /// </summary>
    public enum SOURCEBIRTHMETHOD {
        BirthPositions,
        ParticlePositions
    }

    /// <summary>
    /// Particle sorting enum.
    /// </summary>
    public enum SORTINGC {
        /// <summary>
        /// Scrambled is 0, so a field that was never set sorts scrambled. Custom is last, so new
        /// sorting kinds inserted before it change its value.
        /// </summary>
        Scrambled,
        ScrambledLinear,
        Burst,
        Linear,
        Reversed,
        NearestNeighbor,
        NearestNeighborReversed,
        Custom
    }

    /// <summary>
    /// Origin method for nearest neighbor sorting.
    /// </summary>
    public enum NEARESTNEIGHBORORIGINMETHOD {
        SourcePoint,
        Vector3,
        Transform
    }

    /// <summary>
    /// What to do when done.
    /// </summary>
    public enum ONDONE {
        Inactivate,
        Destroy
    }

    /// <summary>
    /// Manipulator transition types.
    /// </summary>
    public enum MANIPULATORPROPERTYTRANSITIONC {
        /// <summary>
        /// None is 0, so an unset transition means no transition.
        /// </summary>
        None,
        Lerp,
        Linear
    }

    /// <summary>
    /// Manipulator property types.
    /// </summary>
    public enum MANIPULATORPROPERTYTYPEC {
        /// <summary>
        /// None is 0, so an unset property type reads as None. New types belong after Math, so
        /// existing values keep their numbers.
        /// </summary>
        None,
        Color,
        Velocity,
        AdditiveVelocity,
        Size,
        Target,
        Death,
        Attractor,
        Gravitational,
        Repellent,
        LifetimeColor,
        Vortex,
        MeshTarget,
        SkinnedMeshTarget,
        Turbulence,
        StateTarget,
        SplineTarget,
        Math
    }

    /// <summary>
    /// Manipulator shape types.
    /// </summary>
    public enum MANIPULATORSHAPEC {
        Sphere,
        Box,
        Infinite
    }

    /// <summary>
    /// Manipulator types.
    /// </summary>
    public enum MANIPULATORTYPEC {
        None,
        Attractor,
        AttractorGravitational,
        Repellent,
        Property,
        Combined,
        Vortex
    }

    /// <summary>
    /// Math manipulator types.
    /// </summary>
    public enum MATHMANIPULATORTYPE {
        Sin,
        Cos,
        Lerp,
        Add,
        Subtract
    }

    /// <summary>
    /// Math manipulator properties.
    /// </summary>
    public enum MATHMANIPULATORPROPERTY {
        Size,
        Rotation,
        Velocity,
        Position
    }

    /// <summary>
    /// Math manipulator clamp options.
    /// </summary>
    public enum MATHMANIPULATORCLAMP {
        None,
        ClampInValue,
        ClampOutValue
    }

    /// <summary>
    /// Target sorting enum.
    /// </summary>
    public enum TARGETSORTINGC {
        /// <summary>
        /// Scrambled is 0 here but 2 in MASKSORTINGC. Casting one sorting enum to the other by
        /// value mixes them up, so map by name.
        /// </summary>
        Scrambled,
        Linear,
        Reversed
    }

    /// <summary>
    /// Mask sorting enum.
    /// </summary>
    public enum MASKSORTINGC {
        /// <summary>
        /// Linear is 0 here but 1 in TARGETSORTINGC.
        /// </summary>
        Linear,
        Reversed,
        Scrambled
    }

    /// <summary>
    /// Transition type to use in animations between transforms.
    /// </summary>
    public enum TRANSITIONTYPEC {
        /// <summary>
        /// INDIVIDUALTRANSITIONTYPEC puts Inherit at 0, so its shared names sit one higher. For
        /// example, Linear is 0 here and 1 there.
        /// </summary>
        Linear,
        EaseIn,
        EaseOut
    }

    /// <summary>
    /// Individual transition type to use in animations between transforms.
    /// </summary>
    public enum INDIVIDUALTRANSITIONTYPEC {
        Inherit,
        Linear,
        EaseIn,
        EaseOut
    }

    /// <summary>
    /// Lerp type to use in transform lerping.
    /// </summary>
    public enum LERPTYPEC {
        PositionColor,
        Position,
        Color
    }

    /// <summary>
    /// Possible velocity bending types.
    /// </summary>
    public enum VELOCITYBENDINGTYPEC {
        SourcePosition,
        ParticleDeltaPosition
    }

    /// <summary>
    /// Possible overflow modes.
    /// </summary>
    public enum OVERFLOWMODEC {
        SourceTransform,
        World,
        SourcePoint
    }

    /// <summary>
    /// Pixel sampling modes.
    /// </summary>
    public enum PIXELMODEC {
        Bilinear,
        Pixel32
    }

    /// <summary>
    /// Native brush detail.
    /// </summary>
    public enum BRUSHDETAILC {
        Perfect,
        High,
        Medium,
        Low
    }

    /// <summary>
    /// Methods for min/max Vector3 values.
    /// </summary>
    public enum MINMAXVECTOR3METHOD {
        Rectangular,
        RectangularLinear,
        Spherical,
        SphericalLinear
    }

    /// <summary>
    /// Spline target methods.
    /// </summary>
    public enum SPLINETARGETMETHOD {
        SplineTime,
        ParticleTime
    }

    /// <summary>
    /// Scale method.
    /// </summary>
    public enum ScaleMethod {
        Local,
        Lossy
    }

    /// <summary>
    /// Turbulence types.
    /// </summary>
    public enum TURBULENCETYPE {
        /// <summary>
        /// None is 0, so turbulence is off for an unset field.
        /// </summary>
        None,
        Simplex,
        Perlin
    }

    /// <summary>
    /// Tracking method used to track particles.
    /// </summary>
    public enum TrackingMethod {
        ManipulatorId,
        ParticleId
    }

    /// <summary>
    /// Trail color mode.
    /// </summary>
    public enum TrailColorMode {
        Lifetime,
        PointArray
    }

    /// <summary>
    /// Trail render mode.
    /// </summary>
    public enum TrailRenderMode {
        Billboard,
        Horizontal,
        Vertical,
        CustomRenderScale
    }

    /// <summary>
    /// Trail uv mode.
    /// </summary>
    public enum TrailUvMode {
        Lifetime,
        PointArray
    }

    /// <summary>
    /// Value method.
    /// </summary>
    public enum VALUEMETHOD {
        Constant,
        RandomBetweenTwoValues
    }

    #region Thread enums

    /// <summary>
    /// Multi threading enum.
    /// </summary>
    public enum ThreadMethod {
        /// <summary>
        /// NoThreads is 0 here but 1 in ThreadMethodLocal, where Inherit occupies 0. Map between
        /// the two by name, not by value.
        /// </summary>
        NoThreads,
        OnePerSystem,
        OneForAll,
        Automatic
    }

    /// <summary>
    /// Multi threading enum for PlaygroundC components(done within particle calculations).
    /// </summary>
    public enum ThreadMethodComponent {
        /// <summary>
        /// OnePerSystem and OneForAll are 1 and 2 here and in ThreadMethod, but 2 and 3 in
        /// ThreadMethodLocal.
        /// </summary>
        InsideParticleCalculation,
        OnePerSystem,
        OneForAll
    }

    /// <summary>
    /// Local multi threading enum.
    /// </summary>
    public enum ThreadMethodLocal {
        Inherit,
        NoThreads,
        OnePerSystem,
        OneForAll
    }

    /// <summary>
    /// Thread pool method.
    /// </summary>
    public enum ThreadPoolMethod {
        ThreadPool,
        PlaygroundPool
    }
    #endregion

    #endregion
}

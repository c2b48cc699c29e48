// Plain stand-in for Tekla Structures' model API, written from this project's calls (021). The model is the
// host's (TeklaStructuresHost): an object inserted while the host runs joins TeklaStructuresHost.ModelObjects
// and keeps the values set on it, before or after the insert.
using System;
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class Model
    {
        public bool GetConnectionStatus()
        {
            return TeklaStructuresHost.Running;
        }

        public ModelInfo GetInfo()
        {
            if (!TeklaStructuresHost.Running)
                throw new InvalidOperationException("Tekla Structures is not running.");
            return new ModelInfo { ModelPath = TeklaStructuresHost.ModelPath };
        }

        // Inserted objects are in the host's model at once, so there is nothing left to send.
        public bool CommitChanges()
        {
            return TeklaStructuresHost.Running;
        }
    }

    // The host's events: a TeklaStructuresExit handler is called when the host closes
    // (TeklaStructuresHost.Exit), once Register has been called.
    public class Events
    {
        public delegate void TeklaStructuresExitDelegate();

        public event TeklaStructuresExitDelegate TeklaStructuresExit;

        public void Register()
        {
            TeklaStructuresHost.Exited += () => TeklaStructuresExit?.Invoke();
        }
    }

    public class ModelInfo
    {
        public string ModelPath { get; set; }
    }

    public abstract class ModelObject
    {
        public bool Insert()
        {
            if (!TeklaStructuresHost.Running)
                return false;
            if (!TeklaStructuresHost.ModelObjects.Contains(this))
                TeklaStructuresHost.ModelObjects.Add(this);
            return true;
        }

        // The object in the model is this one, so its new values are there already.
        public bool Modify()
        {
            return TeklaStructuresHost.Running && TeklaStructuresHost.ModelObjects.Contains(this);
        }
    }

    public class ControlLine : ModelObject
    {
        // No colour is named by the callers; the first (default) value is the only one they use.
        public enum ControlLineColorEnum
        {
        }

        public ControlLine(LineSegment line, bool isMagnetic)
        {
            Line = line;
            IsMagnetic = isMagnetic;
        }

        public LineSegment Line { get; }
        public bool IsMagnetic { get; }
        public ControlLineColorEnum Color { get; set; }
    }

    public class ComponentInput
    {
        public List<Point> InputPositions { get; } = new List<Point>();

        public void AddOneInputPosition(Point point)
        {
            InputPositions.Add(point);
        }
    }

    public abstract class BaseComponent : ModelObject
    {
        public string Name { get; set; }
        public int Number { get; set; }

        // The attributes set on the component, by name.
        public Dictionary<string, object> Attributes { get; } = new Dictionary<string, object>();

        public void SetAttribute(string attrName, double value)
        {
            Attributes[attrName] = value;
        }

        public void SetAttribute(string attrName, int value)
        {
            Attributes[attrName] = value;
        }

        public void SetAttribute(string attrName, string value)
        {
            Attributes[attrName] = value;
        }
    }

    public class Component : BaseComponent
    {
        public Component(ComponentInput input)
        {
            Input = input;
        }

        public ComponentInput Input { get; }
    }

    public class Profile
    {
        public string ProfileString { get; set; }
    }

    public class Beam : ModelObject
    {
        public enum BeamTypeEnum
        {
            BEAM,
            COLUMN
        }

        public Beam(BeamTypeEnum type)
        {
            Type = type;
        }

        public BeamTypeEnum Type { get; }
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public Profile Profile { get; set; } = new Profile();

        // The user-defined properties set on the beam, by name.
        public Dictionary<string, string> UserProperties { get; } = new Dictionary<string, string>();

        public void SetUserProperty(string name, string value)
        {
            UserProperties[name] = value;
        }
    }
}

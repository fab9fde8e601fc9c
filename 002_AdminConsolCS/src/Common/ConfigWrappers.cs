using System;
using System.ComponentModel;
using System.Dynamic;
using System.Reflection;
using RFIDTools.XMLConfig;

namespace AdminConsolCS.Common
{
    /// <summary>
    /// Корень дерева редактора конфигурации: верхние узлы MELMEROConfig, обновляются вместе с ним
    /// </summary>
    public class RootConfig : INotifyPropertyChanged
    {
        private readonly MELMEROConfig config;

        public RootConfig(MELMEROConfig config)
        {
            this.config = config;
            config.PropertyChanged += (sender, e) =>
            {
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Parameter"));
            };
        }

        public TagParameter[] Parameter
        {
            get { return config.Parameter; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// Статические поля и свойства типа, доступные как члены динамического объекта
    /// </summary>
    public class StaticMembersDynamicWrapper : DynamicObject
    {
        private readonly Type type;

        public StaticMembersDynamicWrapper(Type type)
        {
            this.type = type;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            // the member declared nearest to the type, as a static call in C# would find it
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type current = type; current != null; current = current.BaseType)
            {
                PropertyInfo property = current.GetProperty(binder.Name, flags);
                FieldInfo field = current.GetField(binder.Name, flags);
                if (property == null && field == null) continue;
                result = property != null ? property.GetValue(null, null) : field.GetValue(null);
                return true;
            }
            result = null;
            return false;
        }
    }
}

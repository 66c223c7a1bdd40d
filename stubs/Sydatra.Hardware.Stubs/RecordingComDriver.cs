/*
 * Stand-in for a vendor COM driver (ATOL, Shtrih, Port ...), which Mono cannot activate from its
 * ProgID. A test or a try puts it into the class's lazy `_driver` field by reflection. It keeps
 * every property the code sets and gives it back when read, records every method call, and answers
 * ResultCode 0; a driver stand-in adds the answers its device would compute with On(...).
 */
using System.Dynamic;

namespace Sydatra.Hardware.Stubs
{
    public class RecordingComDriver : DynamicObject
    {
        private readonly Dictionary<string, Func<RecordingComDriver, object?[], object?>> _methods =
            new Dictionary<string, Func<RecordingComDriver, object?[], object?>>(StringComparer.OrdinalIgnoreCase);

        public Dictionary<string, object?> Properties { get; } = new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Each call in order: the method's name, its arguments and the properties set at that moment.</summary>
        public List<(string Name, object?[] Args, Dictionary<string, object?> State)> Calls { get; } =
            new List<(string, object?[], Dictionary<string, object?>)>();

        public RecordingComDriver()
        {
            Properties["ResultCode"] = 0;
            Properties["ResultCodeDescription"] = "Ошибок нет";
            Properties["ResultDescription"] = "Ошибок нет";
        }

        /// <summary>Sets what a method does (it may change Properties) and returns.</summary>
        public RecordingComDriver On(string method, Func<RecordingComDriver, object?[], object?> body)
        {
            _methods[method] = body;
            return this;
        }

        public object? this[string name]
        {
            get => Properties.TryGetValue(name, out var v) ? v : null;
            set => Properties[name] = value;
        }

        public IEnumerable<string> CallNames => Calls.Select(c => c.Name);

        public override bool TryGetMember(GetMemberBinder binder, out object? result)
        {
            Properties.TryGetValue(binder.Name, out result);
            if (result == null)
                result = 0;
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object? value)
        {
            Properties[binder.Name] = value;
            return true;
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object?[] args, out object? result)
        {
            Calls.Add((binder.Name, args, new Dictionary<string, object?>(Properties, StringComparer.OrdinalIgnoreCase)));
            result = _methods.TryGetValue(binder.Name, out var body) ? body(this, args) : 0;
            if (result == null)
                result = 0;
            return true;
        }
    }
}

/*
 * Turns a set of parameters into command-line arguments for an external terminal tool. Each
 * property tagged with a DisplayAttribute contributes "-" followed by its one-letter name and its
 * value. Null or empty values are left out. The static constructor collects the tagged properties
 * once through reflection, and ToString then reads them from each instance.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Sydatra.Hardware.Processing.Inpas {
  internal class ConsoleParameters {

    public static List<Field> Fields;

    static ConsoleParameters() {
      // Only public members carrying a DisplayAttribute are kept, and the argument order follows
      // the order GetMembers returns them in.
      Fields = typeof(ConsoleParameters).GetMembers()
                                        .Where(b => b.GetCustomAttribute<DisplayAttribute>() != null)
                                        .Select(b => new Field(b))
                                        .ToList();
    }

    public class Field {
      public readonly string           DisplayName;
      
      public MemberInfo Member { get; set; }
      public PropertyInfo Property { get; set; }
      
      public string GetValue(object obj) {
        // A null property value yields null, which ToString then drops.
        return Property.GetValue(obj)?.ToString();
      }
      
      public Field(MemberInfo member) {
        Member = member;
        // The property is looked up by the member's name, so it resolves to the tagged property
        // itself.
        Property = typeof(ConsoleParameters).GetProperty(member.Name);
        DisplayName = member.GetCustomAttribute<DisplayAttribute>().Name;
      }
    }

    //Порт принтера чеков
    [Display(Name = "p")]
    public string ComPort { get; set; }

    //Скорость порта принтера чеков
    [Display(Name = "b")]
    public string BitRate { get; set; }

    //Сумма в минимальных единицах
    [Display(Name = "a")]
    public string Amount { get; set; }

    //Режим проведения операции (ПРОДАЖА – 1 , ВОЗВРАТ – 3, ЗАПРОС ВЫПИСКИ – 4)
    [Display(Name = "o")]
    public string OperationType { get; set; }

    //Уникальный номер ПТО, выданный ЦОД (Сбер)
    [Display(Name = "z")]
    public string TerminalId { get; set; }

    //Номер в RRN (Reference Retrieval Number) для отмены предыдущей операции
    [Display(Name = "r")]
    public string RRN { get; set; }

    //Терминальный номер операции из журнала операций (обязателен для обеспечения консистентности журнала
    [Display(Name = "n")]
    public string TerminalTransactionId { get; set; }

    //Дорожка 2 , для операции с помощью НОС (опц.)
    [Display(Name = "t")]
    public string Track2Data { get; set; }

    //Код авторизации , для операции с помощью НОС, если заполнен - используется НОС (опц.)
    [Display(Name = "u")]
    public string AuthorizationCode { get; set; }

    //Формат ввода 1 (опц.)
    [Display(Name = "l")]
    public string FirstCommandMode { get; set; }

    //Формат ввода 2 (опц.)
    [Display(Name = "m")]
    public string SecondCommandMode { get; set; }

    //Тайм аут ожидания ввода в секундах (при вызове с параметром f - тайм аут ожидания ввода от 5 секунд до 255 секунд)
    [Display(Name = "s")]
    public string Timeout { get; set; }

    //Формат чеков (опц. – по умолчанию чековая лента 80mm)
    [Display(Name = "f")]
    public string CheckFormat { get; set; }

    //Код валюты , (опц. – по умолчанию рубли Российской Федерации)
    [Display(Name = "c")]
    public string CurrencyCode { get; set; } = "643";

    /// <summary>
    /// With only Amount "1500" and OperationType "1" set, the result contains "-a1500", "-o1" and
    /// "-c643" separated by spaces, because CurrencyCode has a default value. ToDictionary needs
    /// every display name to be distinct, which the single letters here are.
    /// </summary>
    public override string ToString() {
      var properties = Fields
                      .ToDictionary(b => b.DisplayName, b => b.GetValue(this))
                      .Where(b => !string.IsNullOrEmpty(b.Value));
      
      return string.Join(" ", properties.Select(b => "-" + b.Key + b.Value));
    }
  }
}

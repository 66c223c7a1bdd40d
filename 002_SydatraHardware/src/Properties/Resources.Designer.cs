namespace Sydatra.Hardware.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sydatra.Hardware.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со strongly-typed.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Взнос.
        /// </summary>
        internal static string ADVANCE
        {
            get
            {
                return ResourceManager.GetString("ADVANCE", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Версия устаревшего драйвера ATOL.
        /// </summary>
        internal static string Atol_Old_Driver_Version
        {
            get
            {
                return ResourceManager.GetString("Atol_Old_Driver_Version", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Добавление записи в чек.
        /// </returns>
        internal static string AtolPrinter_AddCheckEntryFfd100_AddingCheckEntry
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_AddCheckEntryFfd100_AddingCheckEntry", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на ИНН Принципала должен быть указан для случая передачи товара от продавца Пользователя платежному агенту Принципала для расчета с покупателем.
        /// </returns>
        internal static string AtolPrinter_AddCheckEntryFfd105_PrincipleINNShouldBeProvidedForAgentSell
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_AddCheckEntryFfd105_PrincipleINNShouldBeProvidedForAgentSell", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Имя Принципала не указано в данных! Требования ФЗ-54 для случая передачи товара от продавца Пользователя платежному агенту Принципала для расчета с покупателем.
        /// </returns>
        internal static string AtolPrinter_AddCheckEntryFfd105_PrincipleNameShouldBeProvidedForAgentSell
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_AddCheckEntryFfd105_PrincipleNameShouldBeProvidedForAgentSell", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Телефон Принципала не указан в данных! Требования ФЗ-54 для случая передачи товара от продавца Пользователя платежному агенту Принципала для расчета с покупателем.
        /// </returns>
        internal static string AtolPrinter_AddCheckEntryFfd105_PrinciplePhoneShouldBeProvidedForAgentSell
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_AddCheckEntryFfd105_PrinciplePhoneShouldBeProvidedForAgentSell", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Установка признака предмета расчета <see cref="268435476" /> 
        ///установка признака агента <see cref="262" /> 
        ///Id = 257 AgentType = 14.
        /// </returns>
        internal static string AtolPrinter_AddCheckEntryFfd105_SettingAgentSign0
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_AddCheckEntryFfd105_SettingAgentSign0", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Установка признака предмета расчета <see cref="268435476" /> 
        ///Установка ИНН принципала
        ///Id = 900 ИНН = {0}.
        /// </returns>
        internal static string AtolPrinter_AddCheckEntryFfd105_SettingINN0
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_AddCheckEntryFfd105_SettingINN0", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Установка признака предмета расчета <see cref="268435476" /> 
        ///Установка имени принципала
        ///Id = 909 имя = {0}.
        /// </returns>
        internal static string AtolPrinter_AddCheckEntryFfd105_SettingPrincipleName0
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_AddCheckEntryFfd105_SettingPrincipleName0", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Установка признака предмета расчета <see cref="268435476" /> 
        ///Установка телефона принципала
        ///Id = 999 телефон = {0}.
        /// </returns>
        internal static string AtolPrinter_AddCheckEntryFfd105_SettingPrinciplePhone0
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_AddCheckEntryFfd105_SettingPrinciplePhone0", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Установка признака предмета расчета <see cref="268435476" /> 
        ///Передача реквизитов принципала.
        /// </returns>
        internal static string AtolPrinter_AddCheckEntryFfd105_WritingPrincipleTags
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_AddCheckEntryFfd105_WritingPrincipleTags", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Создание документа.
        /// </returns>
        internal static string AtolPrinter_BeginCheck_CreatingDocument
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_BeginCheck_CreatingDocument", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Открытие чека.
        /// </returns>
        internal static string AtolPrinter_BeginCheck_OpeningCheck
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_BeginCheck_OpeningCheck", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Установка режима принтера.
        /// </returns>
        internal static string AtolPrinter_BeginCheck_SettingPrinterMode
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_BeginCheck_SettingPrinterMode", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Установка системы налогообложения для чека.
        /// </returns>
        internal static string AtolPrinter_BeginCheck_SettingTaxSystemForCheck
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_BeginCheck_SettingTaxSystemForCheck", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Передача названия организации.
        /// </returns>
        internal static string AtolPrinter_BeginCheck_WritingOrganizationName
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_BeginCheck_WritingOrganizationName", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Передача ИНН {0}.
        /// </returns>
        internal static string AtolPrinter_BeginCheck_WritingOrganizationTin
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_BeginCheck_WritingOrganizationTin", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Внесение наличных.
        /// </summary>
        internal static string AtolPrinter_CashIn_CashIncome
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_CashIn_CashIncome", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Выемка наличных.
        /// </summary>
        internal static string AtolPrinter_CashOut_CashOut
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_CashOut_CashOut", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Закрытие чека.
        /// </returns>
        internal static string AtolPrinter_CloseCheck_ClosingCheck
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_CloseCheck_ClosingCheck", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Оплата типом {0}, суммой {1}..
        /// </returns>
        internal static string AtolPrinter_CloseCheck_PayngWithType0AndAmount1
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_CloseCheck_PayngWithType0AndAmount1", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Передача контактов покупателя.
        /// </returns>
        internal static string AtolPrinter_CloseCheck_WritingContact
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_CloseCheck_WritingContact", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Добавление устройства {0} {1}.
        /// </returns>
        internal static string AtolPrinter_Driver_AddingDevice
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_Driver_AddingDevice", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Включение устройства {0}.
        /// </returns>
        internal static string AtolPrinter_Driver_EnablingDevice
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_Driver_EnablingDevice", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно создать драйвер объекта принтера..
        /// </summary>
        internal static string AtolPrinter_Driver_Unable_to_create_printer_driver__
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_Driver_Unable_to_create_printer_driver__", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Не поддерживаемый тип подключения {0}.
        /// </returns>
        internal static string AtolPrinter_Driver_Unsupported_connection_type__
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_Driver_Unsupported_connection_type__", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Аккумулятор разряжен: {0}: 1.
        /// </returns>
        internal static string AtolPrinter_IsReady_АккумуляторРазряженN
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_IsReady_АккумуляторРазряженN", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Нет бумаги: {0}: 3.
        /// </returns>
        internal static string AtolPrinter_IsReady_НетБумагиN
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_IsReady_НетБумагиN", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Нет связи с принтером: {0}: 0.
        /// </returns>
        internal static string AtolPrinter_IsReady_НетСвязиСПринтеромN
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_IsReady_НетСвязиСПринтеромN", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Открыта крышка: {0}: 5.
        /// </returns>
        internal static string AtolPrinter_IsReady_ОткрытаКрышкаN
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_IsReady_ОткрытаКрышкаN", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Ошибка отрезчика: {0}: 4.
        /// </returns>
        internal static string AtolPrinter_IsReady_ОшибкаОтрезчикаN
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_IsReady_ОшибкаОтрезчикаN", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Ошибка печатающего устройства: {0}: 2.
        /// </returns>
        internal static string AtolPrinter_IsReady_ОшибкаПечатающегоУстройстваN
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_IsReady_ОшибкаПечатающегоУстройстваN", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Перегрев печатной головки: {0}: 1.
        /// </returns>
        internal static string AtolPrinter_IsReady_ПерегревПечатнойГоловкиN
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_IsReady_ПерегревПечатнойГоловкиN", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Смена закрыта: {0}: 8.
        /// </returns>
        internal static string AtolPrinter_IsReady_СменаЗакрытаN
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_IsReady_СменаЗакрытаN", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Смена превысила 24 часа: {0}: 9.
        /// </returns>
        internal static string AtolPrinter_IsReady_СменаПревысила24ЧасаN
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_IsReady_СменаПревысила24ЧасаN", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Открытие сессии.
        /// </returns>
        internal static string AtolPrinter_OpenSession_OpeningSession
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_OpenSession_OpeningSession", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Установка режима 1.
        /// </returns>
        internal static string AtolPrinter_OpenSession_SettingMode1
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_OpenSession_SettingMode1", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Проверка состояния сессии.
        /// </returns>
        internal static string AtolPrinter_OpenSessionIfClosed_ReadingStatus
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_OpenSessionIfClosed_ReadingStatus", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Печать строки.
        /// </returns>
        internal static string AtolPrinter_PrintLinesInternal_PrintingLine
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_PrintLinesInternal_PrintingLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Печать штрих-кода..
        /// </summary>
        internal static string AtolPrinter_PrintQrCode_PrintingBarcode
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_PrintQrCode_PrintingBarcode", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Чтение текущего режима принтера.
        /// </returns>
        internal static string AtolPrinter_Ready_ReadingCurrentPrinterMode
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_Ready_ReadingCurrentPrinterMode", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Чтение регистров смены.
        /// </returns>
        internal static string AtolPrinter_Ready_ReadingRegister
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_Ready_ReadingRegister", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Печать отчета X.
        /// </returns>
        internal static string AtolPrinter_Report_PrintingXReport
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_Report_PrintingXReport", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Печать отчета Z.
        /// </returns>
        internal static string AtolPrinter_Report_PrintingZReport
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_Report_PrintingZReport", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Установка режима 2.
        /// </returns>
        internal static string AtolPrinter_Report_SettingMode2
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_Report_SettingMode2", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Установка режима 3.
        /// </returns>
        internal static string AtolPrinter_Report_SettingMode3
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_Report_SettingMode3", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Передача ИНН {0}.
        /// </returns>
        internal static string AtolPrinter_SetMode_WritingCashierINN0
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_SetMode_WritingCashierINN0", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Передача имени кассира {0}.
        /// </returns>
        internal static string AtolPrinter_SetMode_WritingCashierName0
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_SetMode_WritingCashierName0", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Отмена текущего чека.
        /// </returns>
        internal static string AtolPrinter_VoidContact
        {
            get
            {
                return ResourceManager.GetString("AtolPrinter_VoidContact", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неизвестная ошибка устройства чтения банковских карт.
        /// </summary>
        internal static string CardReaderException_Unknown_CardReader_error
        {
            get
            {
                return ResourceManager.GetString("CardReaderException_Unknown_CardReader_error", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на НАЛИЧНЫМИ.
        /// </summary>
        internal static string CASH
        {
            get
            {
                return ResourceManager.GetString("CASH", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Недостаточно денежных средств в денежном ящике.
        /// </summary>
        internal static string CashOut_NoEnoughCashOnHand
        {
            get
            {
                return ResourceManager.GetString("CashOut_NoEnoughCashOnHand", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Этапный.
        /// </summary>
        internal static string Compound
        {
            get
            {
                return ResourceManager.GetString("Compound", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Кредит.
        /// </summary>
        internal static string Credit
        {
            get
            {
                return ResourceManager.GetString("Credit", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Взнос.
        /// </summary>
        internal static string DefaultCheckRenderer_Advance
        {
            get
            {
                return ResourceManager.GetString("DefaultCheckRenderer_Advance", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на КРЕДИТ.
        /// </summary>
        internal static string DefaultCheckRenderer_CREDIT
        {
            get
            {
                return ResourceManager.GetString("DefaultCheckRenderer_CREDIT", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ПОГАШЕНИЕ КРЕДИТА.
        /// </summary>
        internal static string DefaultCheckRenderer_CreditPayment
        {
            get
            {
                return ResourceManager.GetString("DefaultCheckRenderer_CreditPayment", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ПРОЧИМИ.
        /// </summary>
        internal static string DefaultCheckRenderer_OTHERS
        {
            get
            {
                return ResourceManager.GetString("DefaultCheckRenderer_OTHERS", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на НДС 10%.
        /// </summary>
        internal static string DefaultCheckRenderer_TAX10
        {
            get
            {
                return ResourceManager.GetString("DefaultCheckRenderer_TAX10", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на НДС чека по расч 10/110%.
        /// </returns>
        internal static string DefaultCheckRenderer_TAX10110
        {
            get
            {
                return ResourceManager.GetString("DefaultCheckRenderer_TAX10110", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на НДС 18%.
        /// </summary>
        internal static string DefaultCheckRenderer_TAX20
        {
            get
            {
                return ResourceManager.GetString("DefaultCheckRenderer_TAX20", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на НДС чека по расч 18/118%.
        /// </returns>
        internal static string DefaultCheckRenderer_TAX20120
        {
            get
            {
                return ResourceManager.GetString("DefaultCheckRenderer_TAX20120", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на НДС 0%.
        /// </returns>
        internal static string DefaultCheckRenderer_TAXА
        {
            get
            {
                return ResourceManager.GetString("DefaultCheckRenderer_TAXА", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на БЕЗ НДС.
        /// </returns>
        internal static string DefaultCheckRenderer_TAXВ
        {
            get
            {
                return ResourceManager.GetString("DefaultCheckRenderer_TAXВ", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на СУММА ПО СТАВКЕ.
        /// </returns>
        internal static string DefaultCheckRenderer_TAXС
        {
            get
            {
                return ResourceManager.GetString("DefaultCheckRenderer_TAXС", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на БЕЗНАЛИЧНЫМИ.
        /// </summary>
        internal static string ELECTRONIC
        {
            get
            {
                return ResourceManager.GetString("ELECTRONIC", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Получен пустой ответ со статусом: {0}.
        /// </summary>
        internal static string EmptyResponseReceivedWith0Status
        {
            get
            {
                return ResourceManager.GetString("EmptyResponseReceivedWith0Status", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Отсутствует связь с ККТ.
        /// </summary>
        internal static string Error25
        {
            get
            {
                return ResourceManager.GetString("Error25", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Смена превысила 24 часа.
        /// </summary>
        internal static string Error46
        {
            get
            {
                return ResourceManager.GetString("Error46", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ФН (Фискальный накопитель) исчерпал свой срок действия.
        /// </summary>
        internal static string Error49
        {
            get
            {
                return ResourceManager.GetString("Error49", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ОФД не отвечает более 30 дней.
        /// </summary>
        internal static string Error52
        {
            get
            {
                return ResourceManager.GetString("Error52", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Не верная контрольная сумма ФП.
        /// </summary>
        internal static string Error61
        {
            get
            {
                return ResourceManager.GetString("Error61", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка ФН.
        /// </summary>
        internal static string Error62
        {
            get
            {
                return ResourceManager.GetString("Error62", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка КС ФН.
        /// </summary>
        internal static string Error63
        {
            get
            {
                return ResourceManager.GetString("Error63", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Превышено время ожидания ответа ОФД при печати документа.
        /// </summary>
        internal static string Error65
        {
            get
            {
                return ResourceManager.GetString("Error65", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Все фискальные регистрационные номера заняты.
        /// </summary>
        internal static string Error66
        {
            get
            {
                return ResourceManager.GetString("Error66", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Перегрев печатающей головки.
        /// </summary>
        internal static string Error91
        {
            get
            {
                return ResourceManager.GetString("Error91", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неисправен отрезчик.
        /// </summary>
        internal static string Error92
        {
            get
            {
                return ResourceManager.GetString("Error92", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на С АКЦИЗОМ.
        /// </summary>
        internal static string Excise
        {
            get
            {
                return ResourceManager.GetString("Excise", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Полная оплата.
        /// </summary>
        internal static string FullPrepayment
        {
            get
            {
                return ResourceManager.GetString("FullPrepayment", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Товар.
        /// </summary>
        internal static string Goods
        {
            get
            {
                return ResourceManager.GetString("Goods", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Иное.
        /// </summary>
        internal static string Other
        {
            get
            {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Частичный расчет и кредит.
        /// </summary>
        internal static string PartialPaymentAndCredit
        {
            get
            {
                return ResourceManager.GetString("PartialPaymentAndCredit", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Частичная оплата.
        /// </summary>
        internal static string PartialPrepayment
        {
            get
            {
                return ResourceManager.GetString("PartialPrepayment", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Полный расчет.
        /// </summary>
        internal static string Payment
        {
            get
            {
                return ResourceManager.GetString("Payment", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неизвестная ошибка принтера.
        /// </summary>
        internal static string PrinterException_PrinterException_Unknown_printer_error
        {
            get
            {
                return ResourceManager.GetString("PrinterException_PrinterException_Unknown_printer_error", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на КАССОВЫЙ ЧЕК.
        /// </summary>
        internal static string RenderCheck_CASHCHECK
        {
            get
            {
                return ResourceManager.GetString("RenderCheck_CASHCHECK", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Чек №.
        /// </summary>
        internal static string RenderCheck_Check
        {
            get
            {
                return ResourceManager.GetString("RenderCheck_Check", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата, время:.
        /// </summary>
        internal static string RenderCheck_DateTime
        {
            get
            {
                return ResourceManager.GetString("RenderCheck_DateTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на СКИДКА.
        /// </summary>
        internal static string RenderCheck_DISCOUNT
        {
            get
            {
                return ResourceManager.GetString("RenderCheck_DISCOUNT", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ФН:.
        /// </summary>
        internal static string RenderCheck_FN
        {
            get
            {
                return ResourceManager.GetString("RenderCheck_FN", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ИНН:.
        /// </summary>
        internal static string RenderCheck_INN
        {
            get
            {
                return ResourceManager.GetString("RenderCheck_INN", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на П/Н ККТ:.
        /// </summary>
        internal static string RenderCheck_PNKKT
        {
            get
            {
                return ResourceManager.GetString("RenderCheck_PNKKT", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Получено:.
        /// </summary>
        internal static string RenderCheck_Received
        {
            get
            {
                return ResourceManager.GetString("RenderCheck_Received", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Р/Н ККТ:.
        /// </summary>
        internal static string RenderCheck_RNKKT
        {
            get
            {
                return ResourceManager.GetString("RenderCheck_RNKKT", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Смена №.
        /// </summary>
        internal static string RenderCheck_Shift
        {
            get
            {
                return ResourceManager.GetString("RenderCheck_Shift", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ИТОГ.
        /// </summary>
        internal static string RenderCheck_SUMMARY
        {
            get
            {
                return ResourceManager.GetString("RenderCheck_SUMMARY", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Сумма:.
        /// </summary>
        internal static string RenderCheck_SybSummary
        {
            get
            {
                return ResourceManager.GetString("RenderCheck_SybSummary", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на НАЛОГ.
        /// </summary>
        internal static string RenderCheck_TAX
        {
            get
            {
                return ResourceManager.GetString("RenderCheck_TAX", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ФД:.
        /// </summary>
        internal static string RenderCheck_ФД
        {
            get
            {
                return ResourceManager.GetString("RenderCheck_ФД", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ФП:.
        /// </summary>
        internal static string RenderCheck_ФП
        {
            get
            {
                return ResourceManager.GetString("RenderCheck_ФП", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на КОЛИЧЕСТВО СУММ ПО ВИДАМ НАЛОГОВ.
        /// </summary>
        internal static string RenderReport_AMOUNTOFTAXESTYPES
        {
            get
            {
                return ResourceManager.GetString("RenderReport_AMOUNTOFTAXESTYPES", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на КОЛИЧЕСТВО ЧЕКОВ ПРИХОДА.
        /// </summary>
        internal static string RenderReport_CHECKSPARISH
        {
            get
            {
                return ResourceManager.GetString("RenderReport_CHECKSPARISH", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на КОЛИЧЕСТВО ЧЕКОВ ЗА СМЕНУ.
        /// </summary>
        internal static string RenderReport_CHECKSPERSHIFT
        {
            get
            {
                return ResourceManager.GetString("RenderReport_CHECKSPERSHIFT", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на КОЛИЧЕСТВО ЧЕКОВ ВОЗВРАТА ПРИХОДА.
        /// </summary>
        internal static string RenderReport_CHECKSRETURNPARISH
        {
            get
            {
                return ResourceManager.GetString("RenderReport_CHECKSRETURNPARISH", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ИНКАССАЦИЯ.
        /// </summary>
        internal static string RenderReport_ENCASHMENT
        {
            get
            {
                return ResourceManager.GetString("RenderReport_ENCASHMENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ВНЕСЕНИЕ.
        /// </summary>
        internal static string RenderReport_INTRODUCTION
        {
            get
            {
                return ResourceManager.GetString("RenderReport_INTRODUCTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на СУММА В ЧЕКАХ ПРИХОДА.
        /// </summary>
        internal static string RenderReport_PARISH
        {
            get
            {
                return ResourceManager.GetString("RenderReport_PARISH", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ОПЛАТА.
        /// </summary>
        internal static string RenderReport_PAYMENT
        {
            get
            {
                return ResourceManager.GetString("RenderReport_PAYMENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ОТЧЕТ О СОСТОЯНИИ СЧЕТЧИКОВ ККТ.
        /// </summary>
        internal static string RenderReport_REPORTONTHESTATEOFTHECOUNTERSKKT
        {
            get
            {
                return ResourceManager.GetString("RenderReport_REPORTONTHESTATEOFTHECOUNTERSKKT", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на СУММА ВОЗВРАТА В ЧЕКАХ ПРИХОДА.
        /// </summary>
        internal static string RenderReport_RETURNOFPARISH
        {
            get
            {
                return ResourceManager.GetString("RenderReport_RETURNOFPARISH", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ВЫРУЧКА.
        /// </summary>
        internal static string RenderReport_REVENUE
        {
            get
            {
                return ResourceManager.GetString("RenderReport_REVENUE", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ИТОГИ СМЕНЫ В ЧЕКАХ ПРИХОДА.
        /// </summary>
        internal static string RenderReport_SHIFTSUMMARYPARISH
        {
            get
            {
                return ResourceManager.GetString("RenderReport_SHIFTSUMMARYPARISH", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ИТОГИ СМЕНЫ В ЧЕКАХ ВОЗВРАТА ПРИХОДА.
        /// </summary>
        internal static string RenderReport_SHIFTSUMMARYRETURNPARISH
        {
            get
            {
                return ResourceManager.GetString("RenderReport_SHIFTSUMMARYRETURNPARISH", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на С ГАШЕНИЕМ.
        /// </summary>
        internal static string RenderReport_WITHRESET
        {
            get
            {
                return ResourceManager.GetString("RenderReport_WITHRESET", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Услуга.
        /// </summary>
        internal static string Service
        {
            get
            {
                return ResourceManager.GetString("Service", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Создание документа.
        /// </returns>
        internal static string ShtrihPrinter_BeginCheck_CreatingDocument
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_BeginCheck_CreatingDocument", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Установка системы налогообложения для чека.
        /// </returns>
        internal static string ShtrihPrinter_BeginCheck_SettingTaxSystemForCheck
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_BeginCheck_SettingTaxSystemForCheck", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Закрытие чека.
        /// </returns>
        internal static string ShtrihPrinter_CloseCheck_ClosingCheck
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_CloseCheck_ClosingCheck", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Оплата типом {0}, суммой {1}..
        /// </returns>
        internal static string ShtrihPrinter_CloseCheck_PayngWithType0AndAmount1
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_CloseCheck_PayngWithType0AndAmount1", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Передача контактов покупателя.
        /// </returns>
        internal static string ShtrihPrinter_CloseCheck_WritingContact
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_CloseCheck_WritingContact", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Добавление устройства {0} {1}.
        /// </returns>
        internal static string ShtrihPrinter_Driver_AddingDevice
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_Driver_AddingDevice", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Включение устройства {0}.
        /// </returns>
        internal static string ShtrihPrinter_Driver_EnablingDevice
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_Driver_EnablingDevice", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Не поддерживаемый тип подключения {0}.
        /// </returns>
        internal static string ShtrihPrinter_Driver_Unsupported_connection_type__
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_Driver_Unsupported_connection_type__", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Невозможно открыть или уже открыта..
        /// </returns>
        internal static string ShtrihPrinter_Error_Open_Session_Or_Already_Open
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_Error_Open_Session_Or_Already_Open", resourceCulture);
            }
        }

        /// <returns>
        ///   Ищет локализованную строку, похожую на Подключение через виртуальный принтер не поддерживается, подключитесь через ком-порт.
        /// </returns>
        internal static string ShtrihPrinter_VirtualPrinterNotSupported
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_VirtualPrinterNotSupported", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Исп. кред.карт.
        /// </summary>
        internal static string Stritch_Cashless
        {
            get
            {
                return ResourceManager.GetString("Stritch_Cashless", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно создать объект для доступа к принтеру. Возможно не установлен драйвер ATOL. Скачайте и установите драйвер с сайта http://fs.atol.ru/.
        /// </summary>
        internal static string UnableToCreatePrinterObjectPleaseInstallATOLDrivers
        {
            get
            {
                return ResourceManager.GetString("UnableToCreatePrinterObjectPleaseInstallATOLDrivers", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно создать объект для доступа к принтеру. Проверьте корректность установки ComPort драйверов.
        /// </summary>
        internal static string UnableToCreatePrinterObjectPleaseInstallPortDrivers
        {
            get
            {
                return ResourceManager.GetString("UnableToCreatePrinterObjectPleaseInstallPortDrivers", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно создать объект для доступа к принтеру. Скачайте и установите драйвер с сайта http://shtrih-m.ru/support/list_driver.php.
        /// </summary>
        internal static string UnableToCreatePrinterObjectPleaseInstallShtrihDrivers
        {
            get
            {
                return ResourceManager.GetString("UnableToCreatePrinterObjectPleaseInstallShtrihDrivers", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверный тип CashPayType (NotСash безналичным 0 - Не наличными Cash наличным 1 - Наличные).
        /// </summary>
        internal static string UnsupportedPayType
        {
            get
            {
                return ResourceManager.GetString("UnsupportedPayType", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неожиданное значение Vat.
        /// </summary>
        internal static string UnsupportedVat
        {
            get
            {
                return ResourceManager.GetString("UnsupportedVat", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на РАБОТЫ.
        /// </summary>
        internal static string Work
        {
            get
            {
                return ResourceManager.GetString("Work", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка контрольной суммы. В запросе: 1.0, в ответе: .
        /// </summary>
        internal static string WrongCRC00x1X0160x2X0163
        {
            get
            {
                return ResourceManager.GetString("WrongCRC00x1X0160x2X0163", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Переполнение буфера печати (более 800 строк на странице).
        /// </summary>
        internal static string ZebraPrinter_BufferFull
        {
            get
            {
                return ResourceManager.GetString("ZebraPrinter_BufferFull", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Повреждена память RAM.
        /// </summary>
        internal static string ZebraPrinter_CorruptRAM
        {
            get
            {
                return ResourceManager.GetString("ZebraPrinter_CorruptRAM", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Включен режим диагностики.
        /// </summary>
        internal static string ZebraPrinter_DiagnosticMode
        {
            get
            {
                return ResourceManager.GetString("ZebraPrinter_DiagnosticMode", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Привод принтера не замкнут, поднят.
        /// </summary>
        internal static string ZebraPrinter_HeadUp
        {
            get
            {
                return ResourceManager.GetString("ZebraPrinter_HeadUp", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Перегрев печатающей головки.
        /// </summary>
        internal static string ZebraPrinter_OverTemperature
        {
            get
            {
                return ResourceManager.GetString("ZebraPrinter_OverTemperature", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет бумаги в принтере или бумага не подведена в печатающую головку.
        /// </summary>
        internal static string ZebraPrinter_PaperOut
        {
            get
            {
                return ResourceManager.GetString("ZebraPrinter_PaperOut", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверный формат команды.
        /// </summary>
        internal static string ZebraPrinter_PatialFormat
        {
            get
            {
                return ResourceManager.GetString("ZebraPrinter_PatialFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Принтер на паузе.
        /// </summary>
        internal static string ZebraPrinter_Pause
        {
            get
            {
                return ResourceManager.GetString("ZebraPrinter_Pause", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Закончилась красящая лента.
        /// </summary>
        internal static string ZebraPrinter_RibbonOut
        {
            get
            {
                return ResourceManager.GetString("ZebraPrinter_RibbonOut", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Низкая температура печатающей головки, внутри принтера слишком холодно.
        /// </summary>
        internal static string ZebraPrinter_UnderTemperature
        {
            get
            {
                return ResourceManager.GetString("ZebraPrinter_UnderTemperature", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Принтер RS232:.
        /// </summary>
        internal static string Printer_RS232
        {
            get
            {
                return ResourceManager.GetString("Printer_RS232", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Пропущены данные считывателя: {0}.
        /// </summary>
        internal static string CardHelper_TryGetCardUid_DataSkipped0
        {
            get
            {
                return ResourceManager.GetString("CardHelper_TryGetCardUid_DataSkipped0", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Принтер Zebra:.
        /// </summary>
        internal static string Printer_Zebra
        {
            get
            {
                return ResourceManager.GetString("Printer_Zebra", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Порт {0}: получена ошибка {1}.
        /// </summary>
        internal static string SerialPort0ErrorReceived1
        {
            get
            {
                return ResourceManager.GetString("SerialPort0ErrorReceived1", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Принтер Svelta:.
        /// </summary>
        internal static string Printer_Svelta
        {
            get
            {
                return ResourceManager.GetString("Printer_Svelta", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Принтер Tremol:.
        /// </summary>
        internal static string Printer_Termol
        {
            get
            {
                return ResourceManager.GetString("Printer_Termol", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Билет напечатан с ошибкой 0x{0:X2}.
        /// </summary>
        internal static string SveltaTicketPrintedWichError0x0X2
        {
            get
            {
                return ResourceManager.GetString("SveltaTicketPrintedWichError0x0X2", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверный формат ответа: {0}.
        /// </summary>
        internal static string SveltaInvalidResponseFormat0
        {
            get
            {
                return ResourceManager.GetString("SveltaInvalidResponseFormat0", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Открыта крышка принтера.
        /// </summary>
        internal static string CoverOpen
        {
            get
            {
                return ResourceManager.GetString("CoverOpen", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка температуры печатающей головки.
        /// </summary>
        internal static string HeadTemperatureError
        {
            get
            {
                return ResourceManager.GetString("HeadTemperatureError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка связи по RS232.
        /// </summary>
        internal static string Rs232ComError
        {
            get
            {
                return ResourceManager.GetString("Rs232ComError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка напряжения питания.
        /// </summary>
        internal static string PowerSupplyVoltageError
        {
            get
            {
                return ResourceManager.GetString("PowerSupplyVoltageError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Замятие бумаги.
        /// </summary>
        internal static string PaperJam
        {
            get
            {
                return ResourceManager.GetString("PaperJam", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка оперативной памяти.
        /// </summary>
        internal static string RAMError
        {
            get
            {
                return ResourceManager.GetString("RAMError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при закрытии порта {0}.
        /// </summary>
        internal static string ErrorWhileDisposingPort0
        {
            get
            {
                return ResourceManager.GetString("ErrorWhileDisposingPort0", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет связи со считывателем.
        /// </summary>
        internal static string Uhf_ConnectionError
        {
            get
            {
                return ResourceManager.GetString("Uhf_ConnectionError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Карта не найдена.
        /// </summary>
        internal static string Uhf_NoCard
        {
            get
            {
                return ResourceManager.GetString("Uhf_NoCard", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка чтения EPC метки, код {0}.
        /// </summary>
        internal static string Uhf_EpcReadingError
        {
            get
            {
                return ResourceManager.GetString("Uhf_EpcReadingError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка чтения TID метки, код {0}.
        /// </summary>
        internal static string Uhf_TidReadingError
        {
            get
            {
                return ResourceManager.GetString("Uhf_TidReadingError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неизвестная команда.
        /// </summary>
        internal static string Uhf_WrongCommand
        {
            get
            {
                return ResourceManager.GetString("Uhf_WrongCommand", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Авторизация не поддерживается.
        /// </summary>
        internal static string NotSupportedAuthorization
        {
            get
            {
                return ResourceManager.GetString("NotSupportedAuthorization", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Операция не поддерживается.
        /// </summary>
        internal static string NotSupported
        {
            get
            {
                return ResourceManager.GetString("NotSupported", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Действительная карта не найдена.
        /// </summary>
        internal static string ProxReader_GetErrorDescription_Valid_card_not_found
        {
            get
            {
                return ResourceManager.GetString("ProxReader_GetErrorDescription_Valid_card_not_found", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Считыватели не найдены.
        /// </summary>
        internal static string ReadersNotFound
        {
            get
            {
                return ResourceManager.GetString("ReadersNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Считыватель {0} не найден. Доступные считыватели: {1}.
        /// </summary>
        internal static string ReaderNotFound
        {
            get
            {
                return ResourceManager.GetString("ReaderNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка чтения карты: {0}.
        /// </summary>
        internal static string WinscardCardReader_ReadingError0
        {
            get
            {
                return ResourceManager.GetString("WinscardCardReader_ReadingError0", resourceCulture);
            }
        }
    }
}

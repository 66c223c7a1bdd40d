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
        ///   Ищет локализованную строку, похожую на Нет связи с купюроприёмником.
        /// </summary>
        internal static string NoConnectionToBillValidator
        {
            get
            {
                return ResourceManager.GetString("NoConnectionToBillValidator", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Активация кассовой ссылки на {0} мин..
        /// </summary>
        internal static string ActivateCashLinkFromMin
        {
            get
            {
                return ResourceManager.GetString("ActivateCashLinkFromMin", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Кассовая ссылка создана. Активация кассовой ссылки на {0} мин..
        /// </summary>
        internal static string ActivateCashLinkAfterCreate
        {
            get
            {
                return ResourceManager.GetString("ActivateCashLinkAfterCreate", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Возврат {0} руб. по СБП.
        /// </summary>
        internal static string BeginRefund
        {
            get
            {
                return ResourceManager.GetString("BeginRefund", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Кассовая ссылка не создана. Создание кассовой ссылки.
        /// </summary>
        internal static string CashLinkNotCreated
        {
            get
            {
                return ResourceManager.GetString("CashLinkNotCreated", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Срок действия сертификата СБП истекает%n%{0}.
        /// </summary>
        internal static string CertExpireMessage
        {
            get
            {
                return ResourceManager.GetString("CertExpireMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка оплаты по СБП.
        /// </summary>
        internal static string ErrorPayment
        {
            get
            {
                return ResourceManager.GetString("ErrorPayment", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка возврата по СБП.
        /// </summary>
        internal static string ErrorReturn
        {
            get
            {
                return ResourceManager.GetString("ErrorReturn", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет информации об оплате.
        /// </summary>
        internal static string NoPaymentInformation
        {
            get
            {
                return ResourceManager.GetString("NoPaymentInformation", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно выполнить возврат: не указана транзакция оплаты.
        /// </summary>
        internal static string NotMakeRefund
        {
            get
            {
                return ResourceManager.GetString("NotMakeRefund", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Оплата отменена.
        /// </summary>
        internal static string PaymentWasCanceled
        {
            get
            {
                return ResourceManager.GetString("PaymentWasCanceled", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Истек срок оплаты заказа.
        /// </summary>
        internal static string PaymentWasExpired
        {
            get
            {
                return ResourceManager.GetString("PaymentWasExpired", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Возврат отклонен..
        /// </summary>
        internal static string RefundWasDeclined
        {
            get
            {
                return ResourceManager.GetString("RefundWasDeclined", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Банк: {0}.
        /// </summary>
        internal static string SlipBank
        {
            get
            {
                return ResourceManager.GetString("SlipBank", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Номер операции: {0}.
        /// </summary>
        internal static string SlipCheck
        {
            get
            {
                return ResourceManager.GetString("SlipCheck", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Валюта: {0}.
        /// </summary>
        internal static string SlipCurrency
        {
            get
            {
                return ResourceManager.GetString("SlipCurrency", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на {0} {1}.
        /// </summary>
        internal static string SlipDate
        {
            get
            {
                return ResourceManager.GetString("SlipDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Операция: {0}.
        /// </summary>
        internal static string SlipLinePay
        {
            get
            {
                return ResourceManager.GetString("SlipLinePay", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ТСП: {0}.
        /// </summary>
        internal static string SlipMerchant
        {
            get
            {
                return ResourceManager.GetString("SlipMerchant", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Плательщик: {0}.
        /// </summary>
        internal static string SlipPayer
        {
            get
            {
                return ResourceManager.GetString("SlipPayer", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Оплата.
        /// </summary>
        internal static string SlipPayment
        {
            get
            {
                return ResourceManager.GetString("SlipPayment", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Оплата по QR-коду СБП.
        /// </summary>
        internal static string SlipPayments
        {
            get
            {
                return ResourceManager.GetString("SlipPayments", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Возврат.
        /// </summary>
        internal static string SlipReturn
        {
            get
            {
                return ResourceManager.GetString("SlipReturn", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Возврат по QR-коду СБП.
        /// </summary>
        internal static string SlipReturns
        {
            get
            {
                return ResourceManager.GetString("SlipReturns", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Сумма: {0} руб..
        /// </summary>
        internal static string SlipSumm
        {
            get
            {
                return ResourceManager.GetString("SlipSumm", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ожидание оплаты, осталось {0}.
        /// </summary>
        internal static string WaitPayment
        {
            get
            {
                return ResourceManager.GetString("WaitPayment", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ожидание статуса возврата.
        /// </summary>
        internal static string WaitRefundState
        {
            get
            {
                return ResourceManager.GetString("WaitRefundState", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ожидание ответа после активации кассовой ссылки.
        /// </summary>
        internal static string WaitResponseAfterActivateCashLink
        {
            get
            {
                return ResourceManager.GetString("WaitResponseAfterActivateCashLink", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ожидание статуса оплаты, осталось {0}.
        /// </summary>
        internal static string WaitStatusPayment
        {
            get
            {
                return ResourceManager.GetString("WaitStatusPayment", resourceCulture);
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

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неизвестный статус диспенсера карт.
        /// </summary>
        internal static string GetStatus_UnknowStatus
        {
            get
            {
                return ResourceManager.GetString("GetStatus_UnknowStatus", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка выдачи карты.
        /// </summary>
        internal static string OutCard_CardIssueError
        {
            get
            {
                return ResourceManager.GetString("OutCard_CardIssueError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет связи с диспенсером карт.
        /// </summary>
        internal static string OutCard_ConnectionError
        {
            get
            {
                return ResourceManager.GetString("OutCard_ConnectionError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка сброса диспенсера карт.
        /// </summary>
        internal static string Reset_ResetError
        {
            get
            {
                return ResourceManager.GetString("Reset_ResetError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неизвестный тип диспенсера карт: {0}.
        /// </summary>
        internal static string Unknown_card_dispenser_type_0
        {
            get
            {
                return ResourceManager.GetString("Unknown_card_dispenser_type_0", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неожиданный результат запроса статуса: {0}.
        /// </summary>
        internal static string PointmanCardDispenser_GetStatusDetails_UnexpectedStatusResult0
        {
            get
            {
                return ResourceManager.GetString("PointmanCardDispenser_GetStatusDetails_UnexpectedStatusResult0", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Диспенсер пуст.
        /// </summary>
        internal static string PointmanCardDispenser_GetStatusDetails_DispenserIsEmpty
        {
            get
            {
                return ResourceManager.GetString("PointmanCardDispenser_GetStatusDetails_DispenserIsEmpty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Замятие карты.
        /// </summary>
        internal static string CardJam
        {
            get
            {
                return ResourceManager.GetString("CardJam", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Статус1: 0x{0:X2}, статус2: 0x{1:X2}, код ошибки: {2}.
        /// </summary>
        internal static string PointmanCardDispenser_GetStatusDetails_Status10x0X2Status20x1X2
        {
            get
            {
                return ResourceManager.GetString("PointmanCardDispenser_GetStatusDetails_Status10x0X2Status20x1X2", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось открыть устройство.
        /// </summary>
        internal static string PointmanCardDispenser_Exec_OpeningDeviceFailed
        {
            get
            {
                return ResourceManager.GetString("PointmanCardDispenser_Exec_OpeningDeviceFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось получить статус диспенсера.
        /// </summary>
        internal static string PointmanCardDispenser_GetStatus_GettingStatusFailed
        {
            get
            {
                return ResourceManager.GetString("PointmanCardDispenser_GetStatus_GettingStatusFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Инициализация диспенсера карт.
        /// </summary>
        internal static string PointmanCardDispenser_Reset_InitializingCardDispenser
        {
            get
            {
                return ResourceManager.GetString("PointmanCardDispenser_Reset_InitializingCardDispenser", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Выдача карты [0x{0:X2} 0x{1:X2}]: {2}.
        /// </summary>
        internal static string EjectingCard0x0X20x1X22
        {
            get
            {
                return ResourceManager.GetString("EjectingCard0x0X20x1X22", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Перемещение карты к считывателю.
        /// </summary>
        internal static string PointmanCardDispenser_OutCard_MovingCardToReader
        {
            get
            {
                return ResourceManager.GetString("PointmanCardDispenser_OutCard_MovingCardToReader", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Принтер Port:.
        /// </summary>
        internal static string Printer_Port
        {
            get
            {
                return ResourceManager.GetString("Printer_Port", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Принтер АТОЛ (драйвер 8).
        /// </summary>
        internal static string Printer_Atol_8
        {
            get
            {
                return ResourceManager.GetString("Printer_Atol_8", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Принтер Штрих-М:.
        /// </summary>
        internal static string Printer_Shtrih
        {
            get
            {
                return ResourceManager.GetString("Printer_Shtrih", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Принтер АТОЛ (драйвер 10).
        /// </summary>
        internal static string Printer_Atol_10
        {
            get
            {
                return ResourceManager.GetString("Printer_Atol_10", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно создать объект для доступа к принтеру. Проверьте корректность установки драйверов Port версии 3.x.
        /// </summary>
        internal static string UnableToCreatePrinterObjectPleaseInstallPortDriversV3X
        {
            get
            {
                return ResourceManager.GetString("UnableToCreatePrinterObjectPleaseInstallPortDriversV3X", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Установка параметров связи.
        /// </summary>
        internal static string Atol10ConnectionSetting
        {
            get
            {
                return ResourceManager.GetString("Atol10ConnectionSetting", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Для электронного чека укажите телефон или email покупателя.
        /// </summary>
        internal static string ShtrihPrinter_BeginCheckAsync_ProvideCustomersPhoneOrEmailForElectronicReceipt
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_BeginCheckAsync_ProvideCustomersPhoneOrEmailForElectronicReceipt", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Чтение данных чека.
        /// </summary>
        internal static string Atol10GetCheckData
        {
            get
            {
                return ResourceManager.GetString("Atol10GetCheckData", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Установка печати чека: {0}.
        /// </summary>
        internal static string ShtrihPrinter_BeginCheckAsync_ReceiptShouldBePrinted0
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_BeginCheckAsync_ReceiptShouldBePrinted0", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Чтение данных ФН.
        /// </summary>
        internal static string Atol10GetFnData
        {
            get
            {
                return ResourceManager.GetString("Atol10GetFnData", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Передача сведений о покупателе.
        /// </summary>
        internal static string SettingCustomerInfo
        {
            get
            {
                return ResourceManager.GetString("SettingCustomerInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Чтение регистрационных данных.
        /// </summary>
        internal static string Atol10GetRegistrationData
        {
            get
            {
                return ResourceManager.GetString("Atol10GetRegistrationData", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Установка тега {0}, значение {1}.
        /// </summary>
        internal static string ShtrihPrinter_SendTag_SettingTag0Value1
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_SendTag_SettingTag0Value1", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Чтение состояния ККТ.
        /// </summary>
        internal static string Atol10GetStatusData
        {
            get
            {
                return ResourceManager.GetString("Atol10GetStatusData", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Установка меры количества предмета расчета.
        /// </summary>
        internal static string SettingMeasurmentUnit
        {
            get
            {
                return ResourceManager.GetString("SettingMeasurmentUnit", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Передача данных агента.
        /// </summary>
        internal static string SetAgentData
        {
            get
            {
                return ResourceManager.GetString("SetAgentData", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Передача кода маркировки.
        /// </summary>
        internal static string SendMarkingCode
        {
            get
            {
                return ResourceManager.GetString("SendMarkingCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало проверки кода маркировки.
        /// </summary>
        internal static string BeginMarkingCodeValidation
        {
            get
            {
                return ResourceManager.GetString("BeginMarkingCodeValidation", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Скидка: {0}.
        /// </summary>
        internal static string ShtrihPrinter_AddCheckEntryAsync_Discount0
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_AddCheckEntryAsync_Discount0", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Получение результата проверки кода маркировки.
        /// </summary>
        internal static string GettingMarkingCodeValidationStatus
        {
            get
            {
                return ResourceManager.GetString("GettingMarkingCodeValidationStatus", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Подтверждение кода маркировки {0} для {1}.
        /// </summary>
        internal static string AcceptMarkingCode0For1
        {
            get
            {
                return ResourceManager.GetString("AcceptMarkingCode0For1", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Для работы с маркированными товарами обновите драйвер ККТ Штрих-М до версии 5.17.
        /// </summary>
        internal static string ToWorkWithMarkedGoodsYouNeedToUpdateTheKKTShtrikhMDriverToVersion517
        {
            get
            {
                return ResourceManager.GetString("ToWorkWithMarkedGoodsYouNeedToUpdateTheKKTShtrikhMDriverToVersion517", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Для работы с маркированными товарами необходимо обновить драйвер ККТ до версии 10.10.0.0.
        /// </summary>
        internal static string ToWorkWithMarkedGoodsYouNeedToUpdateTheCashRegisterDriverToVersion101000
        {
            get
            {
                return ResourceManager.GetString("ToWorkWithMarkedGoodsYouNeedToUpdateTheCashRegisterDriverToVersion101000", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Код маркировки проверен в ФН.
        /// </summary>
        internal static string MarkingCodeCheckedInFN
        {
            get
            {
                return ResourceManager.GetString("MarkingCodeCheckedInFN", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на КМ данного типа не подлежит проверке в ФНС.
        /// </summary>
        internal static string KMOfThisTypeIsNotSubjectToVerificationInTheFederalTaxService
        {
            get
            {
                return ResourceManager.GetString("KMOfThisTypeIsNotSubjectToVerificationInTheFederalTaxService", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ФН не содержит ключ проверки кода проверки этого КМ.
        /// </summary>
        internal static string TheFNDoesNotContainTheKeyToVerifyTheVerificationCodeOfThisCM
        {
            get
            {
                return ResourceManager.GetString("TheFNDoesNotContainTheKeyToVerifyTheVerificationCodeOfThisCM", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка невозможна, так как отсутствуют идентификаторы применения GS1 91 и/или 92 или их формат неверный.
        /// </summary>
        internal static string ValidationIsNotPossibleBecauseGS1ApplicationIDs91AndOr92AreMissingOrAreNotInTheCorrectFormat
        {
            get
            {
                return ResourceManager.GetString("ValidationIsNotPossibleBecauseGS1ApplicationIDs91AndOr92AreMissingOrAreNotInTheCorrectFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренняя ошибка в ФН при проверке этого КМ.
        /// </summary>
        internal static string InternalErrorInFNWhenCheckingThisCM
        {
            get
            {
                return ResourceManager.GetString("InternalErrorInFNWhenCheckingThisCM", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неизвестный код ошибки {0}.
        /// </summary>
        internal static string UnknownErrorCode0
        {
            get
            {
                return ResourceManager.GetString("UnknownErrorCode0", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Статус успешно изменен.
        /// </summary>
        internal static string StatusChangedSuccessfully
        {
            get
            {
                return ResourceManager.GetString("StatusChangedSuccessfully", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Создание документа. Попробуйте обновить драйвер до версии 10.10.0.0 и выше.
        /// </summary>
        internal static string CreatingDocumentTryToUpdateDriverTo101000AndHigher
        {
            get
            {
                return ResourceManager.GetString("CreatingDocumentTryToUpdateDriverTo101000AndHigher", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на КИЗ отсутствует в базе сервера СКЗКМ или КИЗ отсутствует в базе ИСМ.
        /// </summary>
        internal static string КИЗОтсутствуетВБазеСерверыСКЗКМИлиКИЗОтсутствуетВБазеИСМ
        {
            get
            {
                return ResourceManager.GetString("КИЗОтсутствуетВБазеСерверыСКЗКМИлиКИЗОтсутствуетВБазеИСМ", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка закрытия документа.
        /// </summary>
        internal static string CheckDocumentClosed
        {
            get
            {
                return ResourceManager.GetString("CheckDocumentClosed", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверный формат КИЗ.
        /// </summary>
        internal static string KIZFormatIsNotCorrect
        {
            get
            {
                return ResourceManager.GetString("KIZFormatIsNotCorrect", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Закрытие отчёта.
        /// </summary>
        internal static string CloseReport
        {
            get
            {
                return ResourceManager.GetString("CloseReport", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Криптографическая проверка ИППЧ дала отрицательный результат.
        /// </summary>
        internal static string IPPCCryptographicCheckWasNegative
        {
            get
            {
                return ResourceManager.GetString("IPPCCryptographicCheckWasNegative", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на КИЗ имеет в базе сервера СКЗКМ статус, несовместимый с запрошенным изменением.
        /// </summary>
        internal static string KIZHasAStatusInTheSKZKMServersDatabaseThatIsIncompatibleWithTheRequestedChange
        {
            get
            {
                return ResourceManager.GetString("KIZHasAStatusInTheSKZKMServersDatabaseThatIsIncompatibleWithTheRequestedChange", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на В списке вложений найдены ошибки.
        /// </summary>
        internal static string ErrorsFoundInAttachmentList
        {
            get
            {
                return ResourceManager.GetString("ErrorsFoundInAttachmentList", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало закрытия смены.
        /// </summary>
        internal static string ShtrihPrinter_ReportAsync_BeginCloseSession
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_ReportAsync_BeginCloseSession", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало открытия смены.
        /// </summary>
        internal static string ShtrihPrinter_OpenSessionIfNeeded_BeginOpenSession
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_OpenSessionIfNeeded_BeginOpenSession", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка готовности принтера.
        /// </summary>
        internal static string ShtrihPrinter_ReadyAsync_ChekingPrinterIsReady
        {
            get
            {
                return ResourceManager.GetString("ShtrihPrinter_ReadyAsync_ChekingPrinterIsReady", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузка изображения из файла.
        /// </summary>
        internal static string LoadingImageFromFile
        {
            get
            {
                return ResourceManager.GetString("LoadingImageFromFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Печать изображения из файла.
        /// </summary>
        internal static string PrintingImageFromFile
        {
            get
            {
                return ResourceManager.GetString("PrintingImageFromFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Прогон бумаги.
        /// </summary>
        internal static string Feed
        {
            get
            {
                return ResourceManager.GetString("Feed", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код A1.
        /// </summary>
        internal static string A1
        {
            get
            {
                return ResourceManager.GetString("A1", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Активация/пополнение.
        /// </summary>
        internal static string Activation_Load
        {
            get
            {
                return ResourceManager.GetString("Activation_Load", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Утилита Arcus2 {0} не найдена. Проверьте, что Arcus2 установлен в {1}.
        /// </summary>
        internal static string Arcus2ConsoleToolNotFound0CheckIfArcusInstalledAt1
        {
            get
            {
                return ResourceManager.GetString("Arcus2ConsoleToolNotFound0CheckIfArcusInstalledAt1", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Arcus2 не вернул код результата.
        /// </summary>
        internal static string Arcus2EmptyResutCode
        {
            get
            {
                return ResourceManager.GetString("Arcus2EmptyResutCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка Arcus2 {0}: {1}.
        /// </summary>
        internal static string Arcus2Error01
        {
            get
            {
                return ResourceManager.GetString("Arcus2Error01", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Папка Arcus2 не найдена: {0}.
        /// </summary>
        internal static string Arcus2FolderNotFoundAt0
        {
            get
            {
                return ResourceManager.GetString("Arcus2FolderNotFoundAt0", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Библиотека Arcus2 {0} не найдена. Проверьте, что Arcus2 установлен и путь к {0} добавлен в переменную окружения PATH.
        /// </summary>
        internal static string Arcus2LibraryNotFound0CheckIfArcusInstalledAndPathTo0AddedToThePATHEnvironmentVariable
        {
            get
            {
                return ResourceManager.GetString("Arcus2LibraryNotFound0CheckIfArcusInstalledAndPathTo0AddedToThePATHEnvironmentVariable", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось распознать код результата Arcus2: {0}.
        /// </summary>
        internal static string Arcus2UnableRoRecognizeResultCode0
        {
            get
            {
                return ResourceManager.GetString("Arcus2UnableRoRecognizeResultCode0", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет связи с банком. Обратитесь в поддержку банка.
        /// </summary>
        internal static string BankConnectionProblemCallBankSupport
        {
            get
            {
                return ResourceManager.GetString("BankConnectionProblemCallBankSupport", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Корректировка бонусов.
        /// </summary>
        internal static string BonusCorrectionDebit
        {
            get
            {
                return ResourceManager.GetString("BonusCorrectionDebit", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Выдача наличных.
        /// </summary>
        internal static string CashAdvance
        {
            get
            {
                return ResourceManager.GetString("CashAdvance", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Начисление бонусов.
        /// </summary>
        internal static string CashToBonus
        {
            get
            {
                return ResourceManager.GetString("CashToBonus", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Процессинг {0} ({1}) не поддерживается.
        /// </summary>
        internal static string ConsoleProcessingWorker_CreateWorker_01IsNotSupported
        {
            get
            {
                return ResourceManager.GetString("ConsoleProcessingWorker_CreateWorker_01IsNotSupported", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Утилита процессинга завершилась с неожиданным кодом {0}.
        /// </summary>
        internal static string ConsoleProcessingWorker_ExecuteInternal_ConsoleToolExitWithUnexpectedCode0
        {
            get
            {
                return ResourceManager.GetString("ConsoleProcessingWorker_ExecuteInternal_ConsoleToolExitWithUnexpectedCode0", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Утилита процессинга завершилась, не вернув результата.
        /// </summary>
        internal static string ConsoleProcessingWorker_ExecuteInternal_ConsoleToolFinishedWithoutAnyResult
        {
            get
            {
                return ResourceManager.GetString("ConsoleProcessingWorker_ExecuteInternal_ConsoleToolFinishedWithoutAnyResult", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось запустить {0} {1}.
        /// </summary>
        internal static string ConsoleProcessingWorker_ExecuteInternal_FailedToStart01
        {
            get
            {
                return ResourceManager.GetString("ConsoleProcessingWorker_ExecuteInternal_FailedToStart01", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Возврат бонусов.
        /// </summary>
        internal static string CreditBonus
        {
            get
            {
                return ResourceManager.GetString("CreditBonus", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код E1.
        /// </summary>
        internal static string E1
        {
            get
            {
                return ResourceManager.GetString("E1", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код E2.
        /// </summary>
        internal static string E2
        {
            get
            {
                return ResourceManager.GetString("E2", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код E3.
        /// </summary>
        internal static string E3
        {
            get
            {
                return ResourceManager.GetString("E3", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код E4.
        /// </summary>
        internal static string E4
        {
            get
            {
                return ResourceManager.GetString("E4", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код E5.
        /// </summary>
        internal static string E5
        {
            get
            {
                return ResourceManager.GetString("E5", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код E6.
        /// </summary>
        internal static string E6
        {
            get
            {
                return ResourceManager.GetString("E6", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код E7.
        /// </summary>
        internal static string E7
        {
            get
            {
                return ResourceManager.GetString("E7", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код E8.
        /// </summary>
        internal static string E8
        {
            get
            {
                return ResourceManager.GetString("E8", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код EA.
        /// </summary>
        internal static string EA
        {
            get
            {
                return ResourceManager.GetString("EA", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Электронная коммерция.
        /// </summary>
        internal static string ElectronicCommerce
        {
            get
            {
                return ResourceManager.GetString("ElectronicCommerce", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Введите ПИН-код.
        /// </summary>
        internal static string EnterPIN
        {
            get
            {
                return ResourceManager.GetString("EnterPIN", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Описание ошибки отсутствует.
        /// </summary>
        internal static string ErrorHasNoDescription
        {
            get
            {
                return ResourceManager.GetString("ErrorHasNoDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Папка обмена {0} не существует.
        /// </summary>
        internal static string ExchangePathNotExists0
        {
            get
            {
                return ResourceManager.GetString("ExchangePathNotExists0", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Утилита процессинга занята другой операцией.
        /// </summary>
        internal static string ExecuteInternal_ConsoleProcessingWorkerIsBusy
        {
            get
            {
                return ResourceManager.GetString("ExecuteInternal_ConsoleProcessingWorkerIsBusy", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Утилита pilot_nt_caller занята другой операцией.
        /// </summary>
        internal static string ExecuteInternal_PilotNTCallerIsBusy
        {
            get
            {
                return ResourceManager.GetString("ExecuteInternal_PilotNTCallerIsBusy", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл {0} не найден.
        /// </summary>
        internal static string FileNotFound0
        {
            get
            {
                return ResourceManager.GetString("FileNotFound0", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код I1.
        /// </summary>
        internal static string I1
        {
            get
            {
                return ResourceManager.GetString("I1", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код I2.
        /// </summary>
        internal static string I2
        {
            get
            {
                return ResourceManager.GetString("I2", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код I3.
        /// </summary>
        internal static string I3
        {
            get
            {
                return ResourceManager.GetString("I3", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код I4.
        /// </summary>
        internal static string I4
        {
            get
            {
                return ResourceManager.GetString("I4", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код I5.
        /// </summary>
        internal static string I5
        {
            get
            {
                return ResourceManager.GetString("I5", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код I6.
        /// </summary>
        internal static string I6
        {
            get
            {
                return ResourceManager.GetString("I6", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код I7.
        /// </summary>
        internal static string I7
        {
            get
            {
                return ResourceManager.GetString("I7", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код I8.
        /// </summary>
        internal static string I8
        {
            get
            {
                return ResourceManager.GetString("I8", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось выполнить вход в терминал.
        /// </summary>
        internal static string LoginFailed
        {
            get
            {
                return ResourceManager.GetString("LoginFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код M1.
        /// </summary>
        internal static string M1
        {
            get
            {
                return ResourceManager.GetString("M1", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код M2.
        /// </summary>
        internal static string M2
        {
            get
            {
                return ResourceManager.GetString("M2", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код M3.
        /// </summary>
        internal static string M3
        {
            get
            {
                return ResourceManager.GetString("M3", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код M4.
        /// </summary>
        internal static string M4
        {
            get
            {
                return ResourceManager.GetString("M4", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код M5.
        /// </summary>
        internal static string M5
        {
            get
            {
                return ResourceManager.GetString("M5", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Заказ по почте.
        /// </summary>
        internal static string MailOrder
        {
            get
            {
                return ResourceManager.GetString("MailOrder", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет связи с пин-падом. Проверьте подключение и настройки.
        /// </summary>
        internal static string NoPinPadConnectionCheckWiringAndSettings
        {
            get
            {
                return ResourceManager.GetString("NoPinPadConnectionCheckWiringAndSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Отмена проведена офлайн.
        /// </summary>
        internal static string OfflineCancel
        {
            get
            {
                return ResourceManager.GetString("OfflineCancel", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Выдача наличных офлайн.
        /// </summary>
        internal static string OfflineCash
        {
            get
            {
                return ResourceManager.GetString("OfflineCash", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Оплата офлайн.
        /// </summary>
        internal static string OfflineSale
        {
            get
            {
                return ResourceManager.GetString("OfflineSale", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Оплата бонусами офлайн.
        /// </summary>
        internal static string OfflineSaleBonus
        {
            get
            {
                return ResourceManager.GetString("OfflineSaleBonus", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Возврат онлайн.
        /// </summary>
        internal static string On_lineCredit
        {
            get
            {
                return ResourceManager.GetString("On_lineCredit", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Требуется онлайн-авторизация.
        /// </summary>
        internal static string OnlineAutorizationReqired
        {
            get
            {
                return ResourceManager.GetString("OnlineAutorizationReqired", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Операция отменена покупателем или кассиром.
        /// </summary>
        internal static string OperationCancelledEitherByCustomerOrByCashier
        {
            get
            {
                return ResourceManager.GetString("OperationCancelledEitherByCustomerOrByCashier", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на В терминале закончилась бумага.
        /// </summary>
        internal static string PaperEnded
        {
            get
            {
                return ResourceManager.GetString("PaperEnded", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Не задан путь к pilot_nt.dll. Укажите его в переменной окружения SB_PILOT_NT_PATH.
        /// </summary>
        internal static string PathToPilot_ntDllNotFoundSpecifySB_PILOT_NT_PATHEnvironmentVariable
        {
            get
            {
                return ResourceManager.GetString("PathToPilot_ntDllNotFoundSpecifySB_PILOT_NT_PATHEnvironmentVariable", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на pilot_nt.dll не найдена в {0}.
        /// </summary>
        internal static string Pilot_ntDllNotFoundAt0
        {
            get
            {
                return ResourceManager.GetString("Pilot_ntDllNotFoundAt0", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Регулярный платёж.
        /// </summary>
        internal static string Recurring
        {
            get
            {
                return ResourceManager.GetString("Recurring", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Отмена оплаты.
        /// </summary>
        internal static string ReversalOfSale
        {
            get
            {
                return ResourceManager.GetString("ReversalOfSale", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Оплата.
        /// </summary>
        internal static string Sale
        {
            get
            {
                return ResourceManager.GetString("Sale", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Оплата бонусами.
        /// </summary>
        internal static string SaleBonus
        {
            get
            {
                return ResourceManager.GetString("SaleBonus", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка эквайринга {0}.{1}{2}.
        /// </summary>
        internal static string SbErrorCodes_GetErrorMessage_AcquiringError012
        {
            get
            {
                return ResourceManager.GetString("SbErrorCodes_GetErrorMessage_AcquiringError012", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Операция отменена покупателем. Попробуйте ещё раз.
        /// </summary>
        internal static string SbErrorCodes_GetErrorMessage_CustomerCanceledAnOperationTryAgain
        {
            get
            {
                return ResourceManager.GetString("SbErrorCodes_GetErrorMessage_CustomerCanceledAnOperationTryAgain", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Или обратитесь в поддержку Сбербанка: 8-800-350-01-23.
        /// </summary>
        internal static string SbErrorCodes_GetErrorMessage_OrContactSberSupport88003500123
        {
            get
            {
                return ResourceManager.GetString("SbErrorCodes_GetErrorMessage_OrContactSberSupport88003500123", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка связи с пин-падом. Проверьте подключение кабелей.
        /// </summary>
        internal static string SbErrorCodes_GetErrorMessage_PinpadConnectionErrorCheckCabeling
        {
            get
            {
                return ResourceManager.GetString("SbErrorCodes_GetErrorMessage_PinpadConnectionErrorCheckCabeling", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Подробности смотрите в документации Сбербанка.
        /// </summary>
        internal static string SbErrorCodes_GetErrorMessage_WatchDetailsInSberDocs
        {
            get
            {
                return ResourceManager.GetString("SbErrorCodes_GetErrorMessage_WatchDetailsInSberDocs", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Драйвер эквайринга Сбербанка не установлен.
        /// </summary>
        internal static string SberbankProcessingWorker_NotInstalled
        {
            get
            {
                return ResourceManager.GetString("SberbankProcessingWorker_NotInstalled", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Операция выполнена, но не все данные получены от терминала. Сделайте копию слипа, если необходимо.
        /// </summary>
        internal static string UcsProcessingWorker_SendCommand_Operation_succeed_but_not_all_data_received_from_the_terminal__please_make_slip_copy_if_any
        {
            get
            {
                return ResourceManager.GetString("UcsProcessingWorker_SendCommand_Operation_succeed_but_not_all_data_received_from_the_terminal__please_make_slip_copy_if_any", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ожидание готовности терминала.
        /// </summary>
        internal static string UcsProcessingWorker_WaitForNextQuery_Waiting_for_terminal_ready
        {
            get
            {
                return ResourceManager.GetString("UcsProcessingWorker_WaitForNextQuery_Waiting_for_terminal_ready", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверный номер операции (URN).
        /// </summary>
        internal static string WrongUrn
        {
            get
            {
                return ResourceManager.GetString("WrongUrn", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 01.
        /// </summary>
        internal static string _01
        {
            get
            {
                return ResourceManager.GetString("_01", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 02.
        /// </summary>
        internal static string _02
        {
            get
            {
                return ResourceManager.GetString("_02", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 03.
        /// </summary>
        internal static string _03
        {
            get
            {
                return ResourceManager.GetString("_03", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 04.
        /// </summary>
        internal static string _04
        {
            get
            {
                return ResourceManager.GetString("_04", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 05.
        /// </summary>
        internal static string _05
        {
            get
            {
                return ResourceManager.GetString("_05", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 06.
        /// </summary>
        internal static string _06
        {
            get
            {
                return ResourceManager.GetString("_06", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 07.
        /// </summary>
        internal static string _07
        {
            get
            {
                return ResourceManager.GetString("_07", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 08.
        /// </summary>
        internal static string _08
        {
            get
            {
                return ResourceManager.GetString("_08", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 09.
        /// </summary>
        internal static string _09
        {
            get
            {
                return ResourceManager.GetString("_09", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 10.
        /// </summary>
        internal static string _10
        {
            get
            {
                return ResourceManager.GetString("_10", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 11.
        /// </summary>
        internal static string _11
        {
            get
            {
                return ResourceManager.GetString("_11", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 12.
        /// </summary>
        internal static string _12
        {
            get
            {
                return ResourceManager.GetString("_12", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 13.
        /// </summary>
        internal static string _13
        {
            get
            {
                return ResourceManager.GetString("_13", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 14.
        /// </summary>
        internal static string _14
        {
            get
            {
                return ResourceManager.GetString("_14", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 15.
        /// </summary>
        internal static string _15
        {
            get
            {
                return ResourceManager.GetString("_15", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код 16.
        /// </summary>
        internal static string _16
        {
            get
            {
                return ResourceManager.GetString("_16", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка терминала: код E9.
        /// </summary>
        internal static string E9
        {
            get
            {
                return ResourceManager.GetString("E9", resourceCulture);
            }
        }
    }
}

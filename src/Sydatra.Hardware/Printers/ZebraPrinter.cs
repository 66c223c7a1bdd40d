/*
 * Checks a serially attached label printer before printing by sending a status request, reading
 * the reply into a character buffer and testing single flag characters at fixed positions.
 * CheckReady only inspects the filled buffer, so it runs after ReadyAsync has read the whole
 * reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Printers;

public class ZebraPrinter : RS232TicketPrinter
{
    public override bool SupportsPackPrinting => true;
    
    public ZebraPrinter(ITextDocumentRenderer renderer, IPrinterSettings settings) : base(renderer, settings)
    {
    }
    
    public override Task ReadyAsync()
    {
        try
        {
            InitPort();
            
            _serialPort.Write("~HS");
            // A stalled printer makes Read throw after 500 ms, and the general catch below turns
            // that into a PrinterException.
            _serialPort.ReadTimeout = 500;
            char[] data = new char[256];
            int offset = 0;
        
            // The reply counts as complete once three carriage returns have arrived; offset makes
            // each Read append after the characters already received.
            while (data.Count(b => b == '\r') != 3)
                offset += _serialPort.Read(data, offset, data.Length - offset);
            CheckReady(data);
        }
        catch (PrinterException) { throw; }
        catch (Exception e)
        {
            // A PrinterException from CheckReady is rethrown unchanged above, so only other
            // failures get the printer-name prefix here.
            throw new PrinterException($"{Resources.Printer_Zebra} {e.Message}", e);
        }
        
        // All work is synchronous, so an already completed task is returned.
        return Task.CompletedTask;
    }

    /// <summary>
    /// Positions count from the start of the reply buffer, and a '1' there marks that condition.
    /// </summary>
    private const int PaperOutIndex = 5;
    private const int PauseIndex = 7;
    private const int BufferFullIndex = 18;
    private const int DiagnosticModeIndex = 20;
    private const int PartialFormatIndex = 22;
    private const int CorruptRamIndex = 28;
    private const int UnderTemperatureIndex = 30;
    private const int OverTemperatureIndex = 32;
    private const int HeadUpIndex = 43;
    private const int RibbonOutIndex = 45;
    
    private void CheckReady(char[] chars)
    {
        var errors = new List<string>();
        var warnings = new List<string>();
        
        if (chars[PaperOutIndex] == '1') errors.Add(Resources.ZebraPrinter_PaperOut);
        if (chars[BufferFullIndex] == '1') errors.Add(Resources.ZebraPrinter_BufferFull);
        if (chars[DiagnosticModeIndex] == '1') errors.Add(Resources.ZebraPrinter_DiagnosticMode);
        if (chars[PartialFormatIndex] == '1') warnings.Add(Resources.ZebraPrinter_PatialFormat);
        if (chars[CorruptRamIndex] == '1') errors.Add(Resources.ZebraPrinter_CorruptRAM);
        if (chars[UnderTemperatureIndex] == '1') errors.Add(Resources.ZebraPrinter_UnderTemperature);
        if (chars[OverTemperatureIndex] == '1') errors.Add(Resources.ZebraPrinter_OverTemperature);
        if (chars[HeadUpIndex] == '1') errors.Add(Resources.ZebraPrinter_HeadUp);
        if (chars[RibbonOutIndex] == '1') errors.Add(Resources.ZebraPrinter_RibbonOut);
        if (chars[PauseIndex] == '1') errors.Add(Resources.ZebraPrinter_Pause);
        
        
        // A partial format alone never throws; warnings are reported only alongside at least one
        // error and are listed first.
        if (errors.Count > 0)
            throw new PrinterException($"{Resources.Printer_Zebra} {string.Join(", ", warnings.Concat(errors))}");
    }
}

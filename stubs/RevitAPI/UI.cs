// Plain stand-in for the Revit 2020 UI API (a CAD host that can't be had here): command plumbing,
// the ribbon calls the add-in makes, and a TaskDialog that prints its texts.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(Document document) { Application = new UIApplication(new UIDocument(document)); }
        public UIApplication Application { get; private set; }
    }

    public class UIApplication
    {
        public UIApplication(UIDocument uiDocument) { ActiveUIDocument = uiDocument; }
        public UIDocument ActiveUIDocument { get; private set; }
    }

    public class UIDocument
    {
        public UIDocument(Document document) { Document = document; }
        public Document Document { get; private set; }
    }

    public class UIControlledApplication
    {
        public List<RibbonPanel> Panels = new List<RibbonPanel>();
        public List<string> Tabs = new List<string>();
        /// <summary>
        /// Duplicate tab names are accepted here, unlike Revit, which throws when the tab already
        /// exists.
        /// </summary>
        public void CreateRibbonTab(string tabName) { Tabs.Add(tabName); }
        /// <summary>
        /// The tab is not checked here, whereas Revit throws for a tab name that does not exist.
        /// </summary>
        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            RibbonPanel panel = new RibbonPanel(tabName, panelName);
            Panels.Add(panel);
            return panel;
        }
    }

    public class RibbonPanel
    {
        public RibbonPanel(string tab, string name) { Tab = tab; Name = name; }
        public string Tab { get; private set; }
        public string Name { get; private set; }
        public List<RibbonItem> Items = new List<RibbonItem>();
        public RibbonItem AddItem(RibbonItemData itemData)
        {
            RibbonItem item = itemData.CreateItem();
            Items.Add(item);
            return item;
        }
    }

    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name, string text) { Name = name; Text = text; }
        public string Name { get; private set; }
        public string Text { get; private set; }
        internal abstract RibbonItem CreateItem();
    }

    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text) : base(name, text) { }
    }

    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }
        public string AssemblyName { get; private set; }
        public string ClassName { get; private set; }
        internal override RibbonItem CreateItem() { return new PushButton(this); }
    }

    public class PulldownButtonData : ButtonData
    {
        public PulldownButtonData(string name, string text) : base(name, text) { }
        internal override RibbonItem CreateItem() { return new PulldownButton(this); }
    }

    public class RibbonItem
    {
        internal RibbonItem(RibbonItemData data) { Name = data.Name; ItemText = data.Text; Enabled = true; }
        public string Name { get; private set; }
        public string ItemText { get; private set; }
        public bool Enabled { get; set; }
    }

    public class RibbonButton : RibbonItem
    {
        internal RibbonButton(RibbonItemData data) : base(data) { }
        public System.Windows.Media.ImageSource LargeImage { get; set; }
    }

    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data) : base(data) { AssemblyName = data.AssemblyName; ClassName = data.ClassName; }
        public string AssemblyName { get; private set; }
        public string ClassName { get; private set; }
    }

    public class PulldownButton : RibbonButton
    {
        internal PulldownButton(PulldownButtonData data) : base(data) { }
        public List<PushButton> Buttons = new List<PushButton>();
        public PushButton AddPushButton(PushButtonData buttonData)
        {
            PushButton button = new PushButton(buttonData);
            Buttons.Add(button);
            return button;
        }
    }

    public enum TaskDialogResult { None = 0, Close = 8 }

    public class TaskDialog
    {
        public TaskDialog(string title) { Title = title; }
        public string Title { get; set; }
        public string MainInstruction { get; set; }
        public string MainContent { get; set; }
        /// <summary>
        /// Nothing is shown and no one answers: the texts are written to the console and Close is
        /// always returned, whereas Revit shows a modal dialog and returns the button the user
        /// chose.
        /// </summary>
        public TaskDialogResult Show()
        {
            Console.WriteLine("TaskDialog [" + Title + "] " + MainInstruction + (string.IsNullOrEmpty(MainContent) ? "" : " - " + MainContent));
            return TaskDialogResult.Close;
        }
    }
}

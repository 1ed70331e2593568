/*
 * Builds a custom Revit ribbon when the add-in starts: one tab holding two panels, the first with
 * five large push buttons and the second with two pulldown menus of commands. Each button pairs a
 * display label with a command class name inside DradaTec.dll, whose folder comes from
 * directory.revitaddin_dir, so Revit runs that class when the button is clicked. Once all buttons
 * exist, icons are loaded from directory.revitaddin_pics and set on the top-level items. Shutdown
 * releases nothing and simply reports success.
 */
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Analysis;
using System.Windows;
using System.Windows.Media.Imaging;
using System.CodeDom;
using System.Media;
using static DradaTec.Addin_Functions;

namespace DradaTec
{
    /// <summary>
    /// This is a Tall Building Package Link Application for Revit
    /// </summary>

    [Transaction(TransactionMode.ReadOnly)]    
    [Regeneration(RegenerationOption.Manual)]
    class LT_Pak_App : IExternalApplication
    {
        /// <summary>
        /// The tab must be created before the panels, and both panel calls must pass exactly the
        /// same tab name string, or the panels cannot be placed on this tab.
        /// </summary>
        public Result OnStartup(UIControlledApplication application)
        {
            //ribbon green header below
            application.CreateRibbonTab("TALDELOR-Revit Link");
            // ribbon panel 1 below
            RibbonPanel ribbonPanel1 = application.CreateRibbonPanel("TALDELOR-Revit Link", "TALDELOR Software");
            // ribbon panel 2 below
            RibbonPanel ribbonPanel2 = application.CreateRibbonPanel("TALDELOR-Revit Link", "Tall Building Package Link");
            
            //ribbon panel 1 pushbuttons below
            PushButton pb1 = ribbonPanel1.AddItem(new PushButtonData("1.1", "PLCoreMan", directory.revitaddin_dir + "DradaTec.dll", "DradaTec.PL_Man")) as PushButton;
            // Every button loads from the same assembly path and differs only in its internal
            // name, label and command class, so moving DradaTec.dll means updating
            // directory.revitaddin_dir rather than each button.
            PushButton pb2 = ribbonPanel1.AddItem(new PushButtonData("1.2", "PLGen", directory.revitaddin_dir + "DradaTec.dll", "DradaTec.PL_Gen")) as PushButton;
            PushButton pb3 = ribbonPanel1.AddItem(new PushButtonData("1.3", "PLPost", directory.revitaddin_dir + "DradaTec.dll", "DradaTec.PL_Post")) as PushButton;
            PushButton pb4 = ribbonPanel1.AddItem(new PushButtonData("1.4", "PLDesign", directory.revitaddin_dir + "DradaTec.dll", "DradaTec.PL_Design")) as PushButton;
            // pb1 to pb5 are kept in variables because the icon section further down assigns their
            // LargeImage after all buttons exist.
            PushButton pb5 = ribbonPanel1.AddItem(new PushButtonData("1.5", "ABOUT US", directory.revitaddin_dir + "DradaTec.dll", "DradaTec.about_window")) as PushButton;
            
            //ribbon panel 2 pulldown below
            PulldownButton pullButton1 = ribbonPanel2.AddItem(new PulldownButtonData("2.1", "Analysis and Design Tool")) as PulldownButton;
            // Items inside a pulldown use names such as "1.1.0", which are distinct from the panel
            // 1 names such as "1.1", so they do not collide with them.
            PushButton pushButton1 = pullButton1.AddPushButton(new PushButtonData("1.1.0", "Tall Building Wizard", directory.revitaddin_dir + "DradaTec.dll", "DradaTec.trials1"));
            pushButton1.Enabled = true;
            PushButton pushButton2 = pullButton1.AddPushButton(new PushButtonData("1.2.0", "Foundation Only", directory.revitaddin_dir + "DradaTec.dll", "DradaTec.trials2"));
            pushButton2.Enabled = true;
            PushButton pushButton3 = pullButton1.AddPushButton(new PushButtonData("1.3.0", "Whole Building", directory.revitaddin_dir + "DradaTec.dll", "DradaTec.trials3"));
            // Setting Enabled to false leaves Whole Building visible in the menu but greyed out,
            // so it cannot be clicked; Stages of Construction below is handled the same way.
            pushButton3.Enabled = false;
            PushButton pushButton4 = pullButton1.AddPushButton(new PushButtonData("1.4.0", "Single floor export", directory.revitaddin_dir + "DradaTec.dll", "DradaTec.trials4"));
            pushButton4.Enabled = true;
            PushButton pushButton5 = pullButton1.AddPushButton(new PushButtonData("1.5.0", "Dynamics", directory.revitaddin_dir + "DradaTec.dll", "DradaTec.trials5"));
            pushButton5.Enabled = true;
            PushButton pushButton6 = pullButton1.AddPushButton(new PushButtonData("1.6.0", "Stages of Construction", directory.revitaddin_dir + "DradaTec.dll", "DradaTec.trials6"));
            pushButton6.Enabled = false;

            //ribbon panel 2 pulldown below
            //also called the import rft, slabs and pt cables pulldown
            PulldownButton pullButton5 = ribbonPanel2.AddItem(new PulldownButtonData("2.3", "Import Concrete Reinforcement")) as PulldownButton;
            // The four import commands never set Enabled, so they keep the default state that
            // Revit gives new buttons.
            PushButton pushButton24 = pullButton5.AddPushButton(new PushButtonData("2.3.1", "Import Columns RFT to Revit", directory.revitaddin_dir + "DradaTec.dll", "DradaTec.import_columns_RFT"));
            PushButton pushButton25 = pullButton5.AddPushButton(new PushButtonData("2.3.2", "Import Beams RFT to Revit", directory.revitaddin_dir + "DradaTec.dll", "DradaTec.import_beams_RFT"));
            PushButton pushButton26 = pullButton5.AddPushButton(new PushButtonData("2.3.3", "Import Slabs RFT to Revit", directory.revitaddin_dir + "DradaTec.dll", "DradaTec.import_slabs_RFT"));
            PushButton pushButton27 = pullButton5.AddPushButton(new PushButtonData("2.3.4", "Import PT Cables to Revit", directory.revitaddin_dir + "DradaTec.dll", "DradaTec.PT_CABLES"));

            // The Uri constructor needs an absolute path, and the file name is appended with no
            // separator, so directory.revitaddin_pics must already end with a path separator.
            Uri uriimage1 = new Uri(directory.revitaddin_pics + "man.png"); //Folder where your image is
            BitmapImage image1 = new BitmapImage(uriimage1);
            pb1.LargeImage = image1;
            Uri uriimage2 = new Uri(directory.revitaddin_pics + "gen.png"); //Folder where your image is
            BitmapImage image2 = new BitmapImage(uriimage2);
            pb2.LargeImage = image2;
            Uri uriimage3 = new Uri(directory.revitaddin_pics + "post.png"); //Folder where your image is
            BitmapImage image3 = new BitmapImage(uriimage3);
            pb3.LargeImage = image3;
            Uri uriimage4 = new Uri(directory.revitaddin_pics + "design.png"); //Folder where your image is
            BitmapImage image4 = new BitmapImage(uriimage4);
            pb4.LargeImage = image4;
            Uri uriimage17 = new Uri(directory.revitaddin_pics + "icon.png"); //Folder where your image is
            BitmapImage image17 = new BitmapImage(uriimage17);
            // Only the pulldown itself is given an icon here; none of the buttons inside either
            // pulldown receives an image.
            pullButton1.LargeImage = image17;
            Uri uriimage20 = new Uri(directory.revitaddin_pics + "icon2.png"); //Folder where your image is
            BitmapImage image20 = new BitmapImage(uriimage20);
            pullButton5.LargeImage = image20;
            Uri uriimage21 = new Uri(directory.revitaddin_pics + "BE4E.png"); //Folder where your image is
            BitmapImage image21 = new BitmapImage(uriimage21);
            // The About button gets its icon last; the order of these icon assignments has no
            // effect on the layout, which was fixed when the items were added.
            pb5.LargeImage = image21;

            return Result.Succeeded;
        }
        /// <summary>
        /// OnStartup keeps no handles or resources that need releasing, so shutdown just reports
        /// success.
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {           
            return Result.Succeeded;
        }
    }
}

/*
 * Runs the application's main window, where a left-hand navigation bar selects a saved search
 * folder and the right-hand panel shows the results for it. Each of the four navigation groups has
 * a standard search item, plus any saved shortcuts, whose Tag holds a Folder. Clicking one sets
 * the shared selection (currentGroup, currentItem, currentFolder), and DisplayFolderContents then
 * shows the matching one of four list views and runs its search. Main checks the license and
 * starts the form. Load must build the views, then the menu, then the bar, in that order. Closing
 * saves changed folders and the window position.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraNavBar;
using IxteVio.BLL;
using IxteVio.Data;
using License = IxteVio.BLL.License;

namespace IxteVio.UI;
/// <summary>
/// Main form: owns the navigation bar, the four list views and the selection they share, and starts
/// the program from Main.
/// </summary>
public class frmMain : Form
{
    /// <summary>
    /// Designer container that owns the image lists; Dispose releases it.
    /// </summary>
    private IContainer? components;
    private ImageList imageList2;
    private ImageList imageList1;
    private MenuStrip menuStrip1;
    private Panel panel2;
    private ucMainContacts mainContacts;
    private StatusStrip statusStrip1;
    private ToolStripStatusLabel lblStatus;
    private ucMainItems mainItems;
    private ucMainSales mainSales;
    private NavBarControl navBarControl1;
    private NavBarGroup nbgInventoryItem;
    private NavBarGroup nbgContact;
    private NavBarGroup nbgSale;
    private NavBarGroup nbgTransaction;
    private NavBarItem nbiNewInventoryItem;
    private NavBarItem nbiSearchInventoryItem;
    private ucMainTransactions mainTransactions;
    private NavBarItem nbiExportItem;
    private SplitContainer splitContainer1;
    private Label lblHeading;
    /// <summary>
    /// The folder being shown; null only after SetStandardFolder gets an unknown content type, in
    /// which case no view is visible.
    /// </summary>
    private Folder? currentFolder;
    /// <summary>
    /// Navigation item whose Tag is currentFolder; RenameFolder and DeleteFolder act on it.
    /// </summary>
    private NavBarItem? currentItem;
    private NavBarItem nbiNewContact;
    private NavBarItem nbiSearchContact;
    private NavBarItem nbiSearchSale;
    private NavBarItem nbiImportTransactions;
    private NavBarItem nbiSearchTransaction;
    /// <summary>
    /// Group holding currentItem; DeleteFolder removes the link from this group.
    /// </summary>
    private NavBarGroup? currentGroup;
    private TableLayoutPanel tableLayoutPanel1;
    private Panel panel1;
    private NavBarItem nbiNewTransaction;
    /// <summary>
    /// Created in BuildMenu, not by the designer, and enabled by DisplayFolderContents only while
    /// inventory items are displayed.
    /// </summary>
    private ToolStripMenuItem mmExport;
    /// <summary>
    /// Enabled by DisplayFolderContents only while transactions are displayed.
    /// </summary>
    private ToolStripMenuItem mmExportTransactions;

    public frmMain()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Disposes the designer components before the base form is disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out a three-row table: the menu on top spanning both columns, a fixed 205-pixel
    /// navigation column beside a split panel whose 25-pixel top holds the heading and whose lower
    /// part (panel2) hosts the list views, and the status strip at the bottom. All search items
    /// share nbiSearch_LinkClicked, but their Tag folders are attached later in BuildExplorerBar.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager resources = new(typeof(frmMain));
        imageList1 = new ImageList(components);
        splitContainer1 = new SplitContainer();
        lblHeading = new Label();
        panel2 = new Panel();
        navBarControl1 = new DevExpress.XtraNavBar.NavBarControl();
        nbgTransaction = new DevExpress.XtraNavBar.NavBarGroup();
        nbiNewTransaction = new DevExpress.XtraNavBar.NavBarItem();
        nbiImportTransactions = new DevExpress.XtraNavBar.NavBarItem();
        nbiSearchTransaction = new DevExpress.XtraNavBar.NavBarItem();
        nbgInventoryItem = new DevExpress.XtraNavBar.NavBarGroup();
        nbiNewInventoryItem = new DevExpress.XtraNavBar.NavBarItem();
        nbiExportItem = new DevExpress.XtraNavBar.NavBarItem();
        nbiSearchInventoryItem = new DevExpress.XtraNavBar.NavBarItem();
        nbgContact = new DevExpress.XtraNavBar.NavBarGroup();
        nbiNewContact = new DevExpress.XtraNavBar.NavBarItem();
        nbiSearchContact = new DevExpress.XtraNavBar.NavBarItem();
        nbgSale = new DevExpress.XtraNavBar.NavBarGroup();
        nbiSearchSale = new DevExpress.XtraNavBar.NavBarItem();
        menuStrip1 = new MenuStrip();
        imageList2 = new ImageList(components);
        statusStrip1 = new StatusStrip();
        lblStatus = new ToolStripStatusLabel();
        tableLayoutPanel1 = new TableLayoutPanel();
        panel1 = new Panel();
        splitContainer1.Panel1.SuspendLayout();
        splitContainer1.Panel2.SuspendLayout();
        splitContainer1.SuspendLayout();
        ((ISupportInitialize)navBarControl1).BeginInit();
        statusStrip1.SuspendLayout();
        tableLayoutPanel1.SuspendLayout();
        panel1.SuspendLayout();
        SuspendLayout();
        // 
        // imageList1
        // 
        imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
        imageList1.TransparentColor = Color.Transparent;
        imageList1.Images.SetKeyName(0, "folder.png");
        imageList1.Images.SetKeyName(1, "Item.png");
        imageList1.Images.SetKeyName(2, "Contact.png");
        // 
        // splitContainer1
        // 
        splitContainer1.BackColor = SystemColors.ControlDark;
        splitContainer1.Dock = DockStyle.Fill;
        splitContainer1.FixedPanel = FixedPanel.Panel1;
        splitContainer1.IsSplitterFixed = true;
        splitContainer1.Location = new Point(205, 23);
        splitContainer1.Margin = new Padding(0);
        splitContainer1.Name = "splitContainer1";
        splitContainer1.Orientation = Orientation.Horizontal;
        // 
        // splitContainer1.Panel1
        // 
        splitContainer1.Panel1.BackColor = SystemColors.ControlDark;
        splitContainer1.Panel1.Controls.Add(lblHeading);
        // 
        // splitContainer1.Panel2
        // 
        splitContainer1.Panel2.Controls.Add(panel2);
        splitContainer1.Size = new Size(768, 635);
        splitContainer1.SplitterDistance = 25;
        splitContainer1.SplitterWidth = 1;
        splitContainer1.TabIndex = 0;
        // 
        // lblHeading
        // 
        lblHeading.AutoSize = true;
        lblHeading.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
        lblHeading.ForeColor = SystemColors.ActiveCaptionText;
        lblHeading.Location = new Point(5, 6);
        lblHeading.Name = "lblHeading";
        lblHeading.Size = new Size(67, 13);
        lblHeading.TabIndex = 0;
        lblHeading.Text = "lblHeading";
        // 
        // panel2
        // 
        panel2.BackColor = SystemColors.Control;
        panel2.Dock = DockStyle.Fill;
        panel2.Location = new Point(0, 0);
        panel2.Margin = new Padding(0);
        panel2.Name = "panel2";
        panel2.Size = new Size(768, 609);
        panel2.TabIndex = 5;
        // 
        // navBarControl1
        // 
        navBarControl1.ActiveGroup = nbgTransaction;
        navBarControl1.AllowDrop = false;
        navBarControl1.Dock = DockStyle.Left;
        navBarControl1.DragDropFlags = DevExpress.XtraNavBar.NavBarDragDrop.None;
        navBarControl1.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            nbgInventoryItem,
            nbgContact,
            nbgSale,
            nbgTransaction});
        navBarControl1.Items.AddRange(new DevExpress.XtraNavBar.NavBarItem[] {
            nbiNewInventoryItem,
            nbiSearchInventoryItem,
            nbiExportItem,
            nbiNewContact,
            nbiSearchContact,
            nbiSearchSale,
            nbiSearchTransaction,
            nbiImportTransactions,
            nbiNewTransaction});
        navBarControl1.Location = new Point(0, 0);
        navBarControl1.Name = "navBarControl1";
        navBarControl1.Size = new Size(205, 635);
        navBarControl1.TabIndex = 6;
        navBarControl1.Text = "navBarControl1";
        navBarControl1.View = new DevExpress.XtraNavBar.ViewInfo.XPExplorerBarViewInfoRegistrator();
        // 
        // nbgTransaction
        // 
        nbgTransaction.Caption = "Transactions";
        nbgTransaction.Expanded = true;
        nbgTransaction.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.LargeIconsList;
        nbgTransaction.ItemLinks.AddRange(new DevExpress.XtraNavBar.NavBarItemLink[] {
            new DevExpress.XtraNavBar.NavBarItemLink(nbiNewTransaction),
            new DevExpress.XtraNavBar.NavBarItemLink(nbiImportTransactions),
            new DevExpress.XtraNavBar.NavBarItemLink(nbiSearchTransaction)});
        nbgTransaction.LargeImage = (Image)resources.GetObject("nbgTransaction.LargeImage");
        nbgTransaction.Name = "nbgTransaction";
        // 
        // nbiNewTransaction
        // 
        nbiNewTransaction.Caption = "New Transaction";
        nbiNewTransaction.Name = "nbiNewTransaction";
        nbiNewTransaction.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(nbiNewTransaction_LinkClicked);
        // 
        // nbiImportTransactions
        // 
        nbiImportTransactions.Caption = "Import Transactions";
        nbiImportTransactions.Name = "nbiImportTransactions";
        nbiImportTransactions.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(nbiImportTransactions_LinkClicked);
        // 
        // nbiSearchTransaction
        // 
        nbiSearchTransaction.Caption = "Search Transactions";
        nbiSearchTransaction.Name = "nbiSearchTransaction";
        nbiSearchTransaction.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(nbiSearch_LinkClicked);
        // 
        // nbgInventoryItem
        // 
        nbgInventoryItem.Caption = "Inventory Items";
        nbgInventoryItem.Expanded = true;
        nbgInventoryItem.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.LargeIconsList;
        nbgInventoryItem.ItemLinks.AddRange(new DevExpress.XtraNavBar.NavBarItemLink[] {
            new DevExpress.XtraNavBar.NavBarItemLink(nbiNewInventoryItem),
            new DevExpress.XtraNavBar.NavBarItemLink(nbiExportItem),
            new DevExpress.XtraNavBar.NavBarItemLink(nbiSearchInventoryItem)});
        nbgInventoryItem.LargeImage = (Image)resources.GetObject("nbgInventoryItem.LargeImage");
        nbgInventoryItem.Name = "nbgInventoryItem";
        // 
        // nbiNewInventoryItem
        // 
        nbiNewInventoryItem.Caption = "New Inventory Item";
        nbiNewInventoryItem.Name = "nbiNewInventoryItem";
        nbiNewInventoryItem.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(nbiNewInventoryItem_LinkClicked);
        // 
        // nbiExportItem
        // 
        nbiExportItem.Caption = "Export Item Listing";
        nbiExportItem.Name = "nbiExportItem";
        nbiExportItem.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(nbiExportItem_LinkClicked);
        // 
        // nbiSearchInventoryItem
        // 
        nbiSearchInventoryItem.Caption = "Search Inventory Items";
        nbiSearchInventoryItem.Name = "nbiSearchInventoryItem";
        nbiSearchInventoryItem.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(nbiSearch_LinkClicked);
        // 
        // nbgContact
        // 
        nbgContact.Caption = "Contacts";
        nbgContact.Expanded = true;
        nbgContact.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.LargeIconsList;
        nbgContact.ItemLinks.AddRange(new DevExpress.XtraNavBar.NavBarItemLink[] {
            new DevExpress.XtraNavBar.NavBarItemLink(nbiNewContact),
            new DevExpress.XtraNavBar.NavBarItemLink(nbiSearchContact)});
        nbgContact.LargeImage = (Image)resources.GetObject("nbgContact.LargeImage");
        nbgContact.Name = "nbgContact";
        // 
        // nbiNewContact
        // 
        nbiNewContact.Caption = "New Contact";
        nbiNewContact.Name = "nbiNewContact";
        nbiNewContact.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(nbiNewContact_LinkClicked);
        // 
        // nbiSearchContact
        // 
        nbiSearchContact.Caption = "Search Contact";
        nbiSearchContact.Name = "nbiSearchContact";
        nbiSearchContact.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(nbiSearch_LinkClicked);
        // 
        // nbgSale
        // 
        nbgSale.Caption = "Sales";
        nbgSale.Expanded = true;
        nbgSale.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.LargeIconsList;
        nbgSale.ItemLinks.AddRange(new DevExpress.XtraNavBar.NavBarItemLink[] {
            new DevExpress.XtraNavBar.NavBarItemLink(nbiSearchSale)});
        nbgSale.LargeImage = (Image)resources.GetObject("nbgSale.LargeImage");
        nbgSale.Name = "nbgSale";
        // 
        // nbiSearchSale
        // 
        nbiSearchSale.Caption = "Search Sales";
        nbiSearchSale.Name = "nbiSearchSale";
        nbiSearchSale.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(nbiSearch_LinkClicked);
        // 
        // menuStrip1
        // 
        tableLayoutPanel1.SetColumnSpan(menuStrip1, 2);
        menuStrip1.Location = new Point(0, 0);
        menuStrip1.Name = "menuStrip1";
        menuStrip1.Size = new Size(973, 23);
        menuStrip1.TabIndex = 4;
        menuStrip1.Text = "menuStrip1";
        // 
        // imageList2
        // 
        imageList2.ImageStream = (ImageListStreamer)resources.GetObject("imageList2.ImageStream");
        imageList2.TransparentColor = Color.Transparent;
        imageList2.Images.SetKeyName(0, "folder.png");
        imageList2.Images.SetKeyName(1, "Item.png");
        imageList2.Images.SetKeyName(2, "Contact.png");
        // 
        // statusStrip1
        // 
        tableLayoutPanel1.SetColumnSpan(statusStrip1, 2);
        statusStrip1.Items.AddRange(new ToolStripItem[] { lblStatus });
        statusStrip1.Location = new Point(0, 658);
        statusStrip1.Name = "statusStrip1";
        statusStrip1.Size = new Size(973, 22);
        statusStrip1.TabIndex = 4;
        statusStrip1.Text = "statusStrip1";
        // 
        // lblStatus
        // 
        lblStatus.Name = "lblStatus";
        lblStatus.Size = new Size(48, 17);
        lblStatus.Text = "lblStatus";
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.ColumnCount = 2;
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 205F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.Controls.Add(splitContainer1, 1, 1);
        tableLayoutPanel1.Controls.Add(statusStrip1, 0, 2);
        tableLayoutPanel1.Controls.Add(menuStrip1, 0, 0);
        tableLayoutPanel1.Controls.Add(panel1, 0, 1);
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.Location = new Point(0, 0);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 3;
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
        tableLayoutPanel1.Size = new Size(973, 680);
        tableLayoutPanel1.TabIndex = 0;
        // 
        // panel1
        // 
        panel1.Controls.Add(navBarControl1);
        panel1.Dock = DockStyle.Fill;
        panel1.Location = new Point(0, 23);
        panel1.Margin = new Padding(0);
        panel1.Name = "panel1";
        panel1.Size = new Size(205, 635);
        panel1.TabIndex = 3;
        // 
        // frmMain
        // 
        AutoScaleBaseSize = new Size(5, 13);
        ClientSize = new Size(973, 680);
        Controls.Add(tableLayoutPanel1);
        Icon = (Icon)resources.GetObject("$this.Icon");
        MainMenuStrip = menuStrip1;
        MinimumSize = new Size(649, 399);
        Name = "frmMain";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "IxteVio";
        Load += new EventHandler(frmMain_Load);
        Closing += new System.ComponentModel.CancelEventHandler(frmMain_Closing);
        splitContainer1.Panel1.ResumeLayout(false);
        splitContainer1.Panel1.PerformLayout();
        splitContainer1.Panel2.ResumeLayout(false);
        splitContainer1.ResumeLayout(false);
        ((ISupportInitialize)navBarControl1).EndInit();
        statusStrip1.ResumeLayout(false);
        statusStrip1.PerformLayout();
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        panel1.ResumeLayout(false);
        ResumeLayout(false);
    }

    /// <summary>
    /// Creates the four list views docked into panel2 and hidden, each wired to RefreshStatus and
    /// the NewFolder method group. The views and BuildMenu must come before BuildExplorerBar,
    /// because it calls DisplayFolderContents, which uses both the views and the export menu
    /// fields; in any other order those are still null.
    /// </summary>
    private void InitializeForm()
    {
        mainContacts = new ucMainContacts
        {
            Dock = DockStyle.Fill,
            Visible = false,
            Callback = RefreshStatus,
            NewFolder = NewFolder
        };
        panel2.Controls.Add(mainContacts);

        mainItems = new ucMainItems
        {
            Dock = DockStyle.Fill,
            Visible = false,
            Callback = RefreshStatus,
            NewFolder = NewFolder
        };
        panel2.Controls.Add(mainItems);

        mainSales = new ucMainSales
        {
            Dock = DockStyle.Fill,
            Visible = false,
            Callback = RefreshStatus,
            NewFolder = NewFolder
        };
        panel2.Controls.Add(mainSales);

        mainTransactions = new ucMainTransactions
        {
            Dock = DockStyle.Fill,
            Visible = false,
            Callback = RefreshStatus,
            NewFolder = NewFolder
        };
        panel2.Controls.Add(mainTransactions);
        BuildMenu();
        BuildExplorerBar();
    }

    /// <summary>
    /// Builds the menu bar in code rather than in the designer; only the two export items are kept
    /// as fields, so the others cannot be changed after this runs.
    /// </summary>
    private void BuildMenu()
    {
        ToolStripMenuItem miContact = new("Contact");
        miContact.Click += miAddContact_Click;

        ToolStripMenuItem miInvItem = new("Inventory Item");
        miInvItem.Click += miAddInvItem_Click;

        ToolStripMenuItem miTransaction = new("Transaction");
        miTransaction.Click += miNewTransaction_Click;

        ToolStripMenuItem miNew = new("New");
        miNew.DropDownItems.AddRange(new ToolStripMenuItem[] { miContact, miInvItem, miTransaction });

        ToolStripMenuItem miNewFolder = new("New Shortcut");
        miNewFolder.Click += miNewFolder_Click;

        ToolStripMenuItem miRenameFolder = new("Rename Shortcut");
        miRenameFolder.Click += miRenameFolder_Click;

        ToolStripMenuItem miDeleteFolder = new("Delete Shortcut");
        miDeleteFolder.Click += miDeleteFolder_Click;

        ToolStripMenuItem miFolder = new("Shortcut");
        miFolder.DropDownItems.AddRange(new ToolStripMenuItem[] { miNewFolder, miRenameFolder, miDeleteFolder });


        ToolStripSeparator s1 = new();

        ToolStripMenuItem miImport = new("Import Transactions...");
        miImport.Click += miImport_Click;

        // Both export items start disabled; DisplayFolderContents turns on the one that fits the
        // shown content.
        mmExport = new ToolStripMenuItem("Export Item Listing");
        mmExport.Click += miExport_Click;
        mmExport.Enabled = false;

        mmExportTransactions = new ToolStripMenuItem("Export Transactions");
        mmExportTransactions.Click += miExportTransactions_Click;
        mmExportTransactions.Enabled = false;


        ToolStripMenuItem miUpload = new("Upload Pictures...");
        miUpload.Enabled = false;
        miUpload.Visible = false;

        ToolStripSeparator s2 = new();

        ToolStripMenuItem miExit = new("Exit");
        miExit.Click += miExit_Click;

        ToolStripMenuItem mmFile = new("File");
        mmFile.DropDownItems.AddRange(new ToolStripItem[] {
            miNew,
            miFolder,
            s1,
            miImport,
            mmExport,
            mmExportTransactions,
            miUpload,
            s2,
            miExit
        });

        ToolStripMenuItem miCut = new("Cut")
        {
            Enabled = false,
            Visible = false
        };

        ToolStripMenuItem miCopy = new("Copy")
        {
            Enabled = false,
            Visible = false
        };

        ToolStripMenuItem miPaste = new("Paste")
        {
            Enabled = false,
            Visible = false
        };

        ToolStripMenuItem miDelete = new("Delete");
        miDelete.Click += mmDelete_Click;

        ToolStripSeparator s3 = new();

        ToolStripMenuItem miOptions = new("Settings...");
        miOptions.Click += mmOptions_Click;

        ToolStripMenuItem mmEdit = new("Edit");
        mmEdit.DropDownItems.AddRange(new ToolStripItem[] { miCut, miCopy, miPaste, miDelete, s3, miOptions });

        ToolStripMenuItem miPackSheet = new("Packing Sheet");
        miPackSheet.Click += mmPackingSheet_Click;

        ToolStripMenuItem miProfitLoss = new("Profit/Loss");
        miProfitLoss.Click += mmProfitLoss_Click;

        ToolStripMenuItem miTrans = new("Transaction");
        miTrans.Click += mmTransaction_Click;

        ToolStripMenuItem miTrans2 = new("Transaction by Category");
        miTrans2.Click += mmTransaction2_Click;

        ToolStripMenuItem miSaleDetail = new("Sale Detail");
        miSaleDetail.Click += mmSaleDetail_Click;

        ToolStripMenuItem miListing = new("Listing Preview");
        miListing.Click += mmListing_Click;

        ToolStripMenuItem mmReports = new("Reports");
        mmReports.DropDownItems.AddRange(new ToolStripMenuItem[] {
            miPackSheet,
            miProfitLoss,
            miTrans,
            miTrans2,
            miSaleDetail,
            miListing
        });

        ToolStripMenuItem miContents = new("Contents");
        miContents.Click += miContents_Click;

        ToolStripMenuItem miInfo = new("About");
        miInfo.Click += miAbout_Click;

        ToolStripMenuItem miException = new("Throw Exception");
        miException.Click += miException_Click;

        ToolStripMenuItem mmHelp = new("Help");
        mmHelp.DropDownItems.AddRange(new ToolStripMenuItem[] { miContents, miInfo });

        menuStrip1.Items.AddRange(new ToolStripMenuItem[] {
            mmFile,
            mmEdit,
            mmReports,
            mmHelp
        });
    }

    /// <summary>
    /// Gives each group's search item a nameless standard Folder with criteria shown, then appends
    /// that group's saved shortcuts. The inventory folder is also made the current selection and
    /// displayed, so the window opens on inventory items.
    /// </summary>
    private void BuildExplorerBar()
    {
        Folder folder;

        folder = new Folder
        {
            ContentType = FolderContentType.Inventory_Items,
            ShowCriteria = true
        };
        nbiSearchInventoryItem.Tag = folder;
        currentFolder = folder;
        currentItem = nbiSearchInventoryItem;
        currentGroup = nbgInventoryItem;
        DisplayFolderContents(folder);

        FindShortcuts(nbgInventoryItem, FolderContentType.Inventory_Items);


        folder = new Folder
        {
            ContentType = FolderContentType.Contacts,
            ShowCriteria = true
        };
        nbiSearchContact.Tag = folder;

        FindShortcuts(nbgContact, FolderContentType.Contacts);


        // Sales searches start with no status filter.
        folder = new Folder
        {
            ContentType = FolderContentType.Sales,
            ShowCriteria = true,
            SearchStatus = SaleStatus._Any_Status
        };
        nbiSearchSale.Tag = folder;

        FindShortcuts(nbgSale, FolderContentType.Sales);


        folder = new Folder
        {
            ContentType = FolderContentType.Transactions,
            ShowCriteria = true
        };
        nbiSearchTransaction.Tag = folder;

        FindShortcuts(nbgTransaction, FolderContentType.Transactions);
    }

    /// <summary>
    /// Turns every Folder that Folder.Search returns for the type into a navigation item with the
    /// folder's name as caption and the folder as Tag. Each item uses the same click handler as the
    /// standard search items, so shortcuts and searches behave alike; an empty list adds nothing.
    /// </summary>
    private void FindShortcuts(NavBarGroup group, FolderContentType type)
    {
        ArrayList list = Folder.Search(type);
        foreach (Folder f in list)
        {
            NavBarItem item = new()
            {
                Caption = f.Name,
                Tag = f
            };
            item.LinkClicked += nbiSearch_LinkClicked;
            group.ItemLinks.Add(item);
        }
    }

    /// <summary>
    /// Walks every link in every group and saves each folder that already exists in storage and has
    /// unsaved changes. Links without a Tag, such as the New and Export items, are skipped.
    /// </summary>
    private void UpdateFolders()
    {
        foreach (NavBarGroup group in navBarControl1.Groups)
        {
            foreach (NavBarItemLink item in group.ItemLinks)
            {
                if (item.Item.Tag != null)
                {
                    Folder folder = (Folder)item.Item.Tag;
                    if (!folder.IsNew && folder.IsDirty)
                    {
                        folder.Save();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lets the user fill in a new shortcut in frmShortcut; Cancel discards it, and any other
    /// result passes it on to be added and shown.
    /// </summary>
    private void NewFolder()
    {
        Folder folder = new()
        {
            ShowCriteria = true
        };
        frmShortcut form = new(folder);
        DialogResult result = form.ShowDialog();

        if (result == DialogResult.Cancel)
        {
            return;
        }
        NewFolder(folder);
    }

    /// <summary>
    /// Adds the folder as an item in the group that matches its content type, expands that group
    /// and makes the folder the current selection before displaying it. For any other content type
    /// nothing is added and the selection is left as it was.
    /// </summary>
    public void NewFolder(Folder folder)
    {
        NavBarItem newItem = new()
        {
            Caption = folder.Name,
            Tag = folder
        };
        newItem.LinkClicked += nbiSearch_LinkClicked;

        NavBarGroup? group = null;
        switch (folder.ContentType)
        {
            case FolderContentType.Contacts:
                group = nbgContact;
                break;
            case FolderContentType.Inventory_Items:
                group = nbgInventoryItem;
                break;
            case FolderContentType.Sales:
                group = nbgSale;
                break;
            case FolderContentType.Transactions:
                group = nbgTransaction;
                break;
        }

        if (group != null)
        {
            group.ItemLinks.Add(newItem);
            group.Expanded = true;
            currentGroup = group;
            currentFolder = folder;
            currentItem = newItem;
            DisplayFolderContents(currentFolder);
        }
    }

    /// <summary>
    /// Works only on named shortcuts: the standard search folders are created without a name, so
    /// they fail the guard. frmShortcut edits currentFolder itself, so after a confirmed dialog
    /// only the caption has to be copied from its Name.
    /// </summary>
    private void RenameFolder()
    {
        if (currentFolder == null || currentFolder.Name.Length == 0 || currentItem == null)
        {
            return;
        }
        frmShortcut form = new(currentFolder);
        DialogResult result = form.ShowDialog();

        if (result == DialogResult.Cancel)
        {
            return;
        }
        currentItem.Caption = currentFolder.Name;
        navBarControl1.Refresh();
        RefreshStatus();
    }

    /// <summary>
    /// After a Yes answer, removes the shortcut's link, deletes the folder, and falls back to that
    /// group's standard search. An exception in any step ends the sequence silently, so later
    /// steps, including the fallback, do not run.
    /// </summary>
    private void DeleteFolder()
    {
        if (currentFolder == null || currentFolder.Name.Length == 0 || currentItem == null)
        {
            return;
        }
        string msg = $"Are you sure you want to delete the {currentFolder.Name} shortcut?";
        DialogResult prompt = MessageBox.Show(this, msg, "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

        if (prompt == DialogResult.Yes)
        {
            try
            {
                // Read before the folder is deleted and before the selection changes, because
                // SetStandardFolder needs it afterwards.
                FolderContentType origContentType = currentFolder.ContentType;
                currentGroup.ItemLinks.Remove(currentItem);
                currentFolder.Delete();
                SetStandardFolder(origContentType);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Selects the standard search item of the group for the content type, together with its Tag
    /// folder. Any other value clears all three selection fields, and DisplayFolderContents(null)
    /// then hides every view and blanks both labels.
    /// </summary>
    public void SetStandardFolder(FolderContentType contentType)
    {

        switch (contentType)
        {
            case FolderContentType.Contacts:
                currentGroup = nbgContact;
                currentItem = nbiSearchContact;
                currentFolder = (Folder)currentItem.Tag;
                break;
            case FolderContentType.Inventory_Items:
                currentGroup = nbgInventoryItem;
                currentItem = nbiSearchInventoryItem;
                currentFolder = (Folder)currentItem.Tag;
                break;
            case FolderContentType.Sales:
                currentGroup = nbgSale;
                currentItem = nbiSearchSale;
                currentFolder = (Folder)currentItem.Tag;
                break;
            case FolderContentType.Transactions:
                currentGroup = nbgTransaction;
                currentItem = nbiSearchTransaction;
                currentFolder = (Folder)currentItem.Tag;
                break;
            default:
                currentFolder = null;
                currentItem = null;
                currentGroup = null;
                break;
        }
        DisplayFolderContents(currentFolder);
    }

    /// <summary>
    /// Re-runs the current folder's search; the item and contact editors get it as their Callback
    /// so that a save reloads the list.
    /// </summary>
    public void RefreshFolder()
    {
        DisplayFolderContents(currentFolder);
    }

    /// <summary>
    /// Sets the heading from the content type and the status text from the matching view's
    /// Status(). A named shortcut adds its name, for example a Contacts shortcut named "Local"
    /// gives "Contacts / Local". The default case leaves the heading text as it was.
    /// </summary>
    public void RefreshStatus()
    {
        if (currentFolder == null)
        {
            lblHeading.Text = "";
            lblStatus.Text = "";
            return;
        }
        switch (currentFolder.ContentType)
        {
            case FolderContentType.Contacts:
                lblHeading.Text = "Contacts";
                lblStatus.Text = mainContacts.Status();
                break;
            case FolderContentType.Inventory_Items:
                lblHeading.Text = "Inventory Items";
                lblStatus.Text = mainItems.Status();
                break;
            case FolderContentType.Sales:
                lblHeading.Text = "Sales";
                lblStatus.Text = mainSales.Status();
                break;
            case FolderContentType.Transactions:
                lblHeading.Text = "Transactions";
                lblStatus.Text = mainTransactions.Status();
                break;
            default:
                lblStatus.Text = "";
                break;
        }
        // Standard search folders are nameless, so their heading stays as just the section name.
        if (currentFolder.Name.Length > 0)
        {
            lblHeading.Text += " / " + currentFolder.Name;
        }
    }

    /// <summary>
    /// A null folder hides all views and clears the labels. Otherwise both export items are
    /// disabled first and only the one that fits is enabled again, so switching sections never
    /// leaves the wrong one on. The chosen view then loads the folder's criteria, searches, and
    /// shows or hides its criteria area, in that order.
    /// </summary>
    private void DisplayFolderContents(Folder? folder)
    {
        if (folder == null)
        {
            ShowControl(null);
            RefreshStatus();
            return;
        }
        ucMain? active = null;

        Cursor.Current = Cursors.WaitCursor;

        mmExport.Enabled = false;
        mmExportTransactions.Enabled = false;

        switch (folder.ContentType)
        {
            case FolderContentType.Contacts:
                active = mainContacts;
                break;
            case FolderContentType.Inventory_Items:
                active = mainItems;
                mmExport.Enabled = true;
                break;
            case FolderContentType.Sales:
                active = mainSales;
                break;
            case FolderContentType.Transactions:
                active = mainTransactions;
                mmExportTransactions.Enabled = true;
                break;
        }
        ShowControl(active);

        if (active != null)
        {
            active.LoadCriteria(folder);
            active.Search();
            active.ShowCriteria(folder.ShowCriteria);
        }
        Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Makes at most one child of panel2 visible, namely active; a null argument hides them all.
    /// </summary>
    private void ShowControl(Control? active)
    {
        foreach (Control control in panel2.Controls)
        {
            if (active != null)
            {
                control.Visible = control.Equals(active);
            }
            else
            {
                control.Visible = false;
            }
        }
    }

    /// <summary>
    /// Handler for Application.ThreadException: an unhandled exception on the UI thread opens
    /// frmExceptionBox. Choosing Abort exits the application; any other result lets it carry on.
    /// </summary>
    private static void ShowErrorBox(object sender, ThreadExceptionEventArgs eargs)
    {
        DialogResult result = new frmExceptionBox(eargs.Exception).ShowDialog();
        switch (result)
        {
            case DialogResult.Abort:
                Application.Exit();
                break;
        }
    }

    /// <summary>
    /// Unless the license is Full, at most 10 inventory items may exist. With 9 stored, Count() is
    /// 9 and the editor opens; with 10 stored, the check blocks it. The editor is modeless and
    /// refreshes the current folder when it calls back.
    /// </summary>
    private void NewInventoryItem()
    {
        License license = License.Load();
        if (license.LicenseState != LicenseState.Full && InventoryItem.Count() >= 10)
        {
            MessageBox.Show("You are limited to 10 inventory items during the evalution period.", "Software Evaluation", MessageBoxButtons.OK);
            return;
        }
        InventoryItem item = new();

        frmInventoryItem frmItem = new(item)
        {
            Callback = RefreshFolder
        };
        frmItem.Show();
    }

    /// <summary>
    /// Opens a modeless contact editor on a new Contact, with no count limit.
    /// </summary>
    private void NewContact()
    {
        Contact contact = new();

        frmContact frm = new(contact)
        {
            Callback = RefreshFolder
        };
        frm.Show();
    }

    /// <summary>
    /// Hands the work to the transactions view without switching the visible view.
    /// </summary>
    private void NewTransaction()
    {
        mainTransactions.AddTransaction();
    }

    /// <summary>
    /// Exports only while the inventory view is the visible one; otherwise the user gets a prompt.
    /// </summary>
    private void ExportItem()
    {
        if (mainItems != null && mainItems.Visible)
        {
            mainItems.ExportItems();
        }
        else
        {
            string msg = "Please select at least one inventory item to export.";
            MessageBox.Show(msg, "Select Item to Export");
        }
    }

    /// <summary>
    /// StartPosition must become Manual, or the designer's CenterScreen would override the restored
    /// Location. A missing or invalid saved position, or any exception, leaves the centered
    /// default.
    /// </summary>
    private void GetPosition()
    {
        try
        {
            string saved = Settings.GetSetting("frmMain.Position")!;
            Position p = Position.FromXML(saved);
            if (p.IsValid())
            {
                Size = new(p.w, p.h);
                StartPosition = FormStartPosition.Manual;
                Location = new(p.x, p.y);
            }
        }
        catch
        {
            // oh well...guess we'll just use the default window position
        }
    }

    /// <summary>
    /// Stores the current Location and Size under the same key that GetPosition reads; failures are
    /// ignored.
    /// </summary>
    private void SavePosition()
    {
        try
        {
            Position p = new(Location.X, Location.Y, Size.Width, Size.Height);
            Settings.SaveSetting("frmMain.Position", p.ToXML()!);
        }
        catch
        {
            // oh well...guess we'll just use the default window position
        }
    }

    /// <summary>
    /// STAThread is required for Windows Forms. The exception hook is installed first, so it covers
    /// everything after it. A license that is not Full shows frmDemo modally, and the form runs
    /// only if the license is still valid. An exception escaping Application.Run is shown once, and
    /// then Main returns.
    /// </summary>
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.ThreadException += ShowErrorBox;
        License license = License.Load();
        if (license.LicenseState != LicenseState.Full)
        {
            frmDemo demo = new();
            demo.ShowDialog();
        }
        if (license.IsValid)
        {
            try
            {
                if (Settings.Load().Splash)
                {
                    frmSplash.ShowSplashScreen();
                }
                Application.Run(new frmMain());
            }
            catch (Exception ex)
            {
                new frmExceptionBox(ex).ShowDialog();
            }
        }
    }

    /// <summary>
    /// The splash screen closes only after the views, menu, bar and saved position are in place.
    /// The worker thread is a background thread, so it does not keep the process alive once the
    /// main window closes.
    /// </summary>
    private void frmMain_Load(object sender, EventArgs e)
    {
        InitializeForm();
        GetPosition();
        frmSplash.CloseForm();
        Background bg = new();
        Thread thread = new(new ThreadStart(bg.Start))
        {
            IsBackground = true
        };
        thread.Start();
    }

    /// <summary>
    /// Other open forms are first copied into a list, because closing a form changes
    /// Application.OpenForms while it is being enumerated. Each one is closed with its errors
    /// ignored, and then folder changes and the window position are saved.
    /// </summary>
    private void frmMain_Closing(object sender, CancelEventArgs e)
    {
        ArrayList list = [];
        foreach (Form f in Application.OpenForms)
        {
            if (f.Name != "frmMain")
            {
                list.Add(f);
            }
        }

        foreach (Form f in list)
        {
            try
            {
                f.Close();
            }
            catch
            {
            }
        }
        UpdateFolders();
        SavePosition();
    }

    /// <summary>
    /// Deletes whatever is selected in the view for the current folder's content type; with no
    /// current folder the user is prompted instead.
    /// </summary>
    private void mmDelete_Click(object sender, EventArgs e)
    {
        ucMain? view = null;

        if (currentFolder != null)
        {
            switch (currentFolder.ContentType)
            {
                case FolderContentType.Contacts:
                    view = mainContacts;
                    break;
                case FolderContentType.Inventory_Items:
                    view = mainItems;
                    break;
                case FolderContentType.Sales:
                    view = mainSales;
                    break;
                case FolderContentType.Transactions:
                    view = mainTransactions;
                    break;
            }
        }

        if (view != null)
        {
            view.DeleteSelected();
        }
        else
        {
            string msg = "Please select a contact, inventory item, sale or transaction to delete.";
            MessageBox.Show(msg, "Select Item to Delete");
        }
    }

    #region Form Events

    private void miExit_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void miRenameFolder_Click(object sender, EventArgs e)
    {
        RenameFolder();
    }

    private void miDeleteFolder_Click(object sender, EventArgs e)
    {
        DeleteFolder();
    }

    private void miNewFolder_Click(object sender, EventArgs e)
    {
        NewFolder();
    }

    private void miContents_Click(object sender, EventArgs e)
    {
        string path = $"file://{Application.ExecutablePath.ToLower().Replace("ixtevio.exe", @"help\ixtevio.chm")}";
        Help.ShowHelp(this, path, HelpNavigator.TableOfContents);
    }

    private void miAbout_Click(object sender, EventArgs e)
    {
        frmAbout form = new();
        form.ShowDialog();
    }

    private void miException_Click(object sender, EventArgs e)
    {
        // The exception reaches ShowErrorBox through Application.ThreadException.
        throw new Exception("This is a test exception thrown from the main form.");
    }
    private void miAddInvItem_Click(object sender, EventArgs e)
    {
        NewInventoryItem();
    }

    private void miNewTransaction_Click(object sender, EventArgs e)
    {
        NewTransaction();
    }

    private void miAddContact_Click(object sender, EventArgs e)
    {
        NewContact();
    }

    private void mmOptions_Click(object sender, EventArgs e)
    {
        frmSettings form = new();
        form.Show();
    }

    private void miImport_Click(object sender, EventArgs e)
    {
        frmImport form = new();
        form.Show();
    }

    private void miExport_Click(object sender, EventArgs e)
    {
        ExportItem();
    }

    private void miExportTransactions_Click(object sender, EventArgs e)
    {
        // Reachable only while transactions are displayed, since only then is this menu item
        // enabled.
        mainTransactions.Export();
    }

    /// <summary>
    /// Every report handler gets a form from frmReport.Initialize, starts its report with an empty
    /// argument or with today as both date bounds, and shows it modeless.
    /// </summary>
    private void mmPackingSheet_Click(object sender, EventArgs e)
    {
        frmReport form = frmReport.Initialize();
        form.PackingSheet("");
        form.Show();
    }

    private void mmProfitLoss_Click(object sender, EventArgs e)
    {
        frmReport form = frmReport.Initialize();
        form.ProfitLoss(DateTime.Now, DateTime.Now);
        form.Show();
    }

    private void mmTransaction_Click(object sender, EventArgs e)
    {
        frmReport form = frmReport.Initialize();
        form.Transaction(DateTime.Now, DateTime.Now);
        form.Show();
    }

    private void mmTransaction2_Click(object sender, EventArgs e)
    {
        frmReport form = frmReport.Initialize();
        form.Transaction2(DateTime.Now, DateTime.Now);
        form.Show();
    }

    private void mmSaleDetail_Click(object sender, EventArgs e)
    {
        frmReport form = frmReport.Initialize();
        form.SaleDetail("");
        form.Show();
    }

    private void mmListing_Click(object sender, EventArgs e)
    {
        frmReport form = frmReport.Initialize();
        form.Listing("");
        form.Show();
    }

    private void nbiNewInventoryItem_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
    {
        NewInventoryItem();
    }

    /// <summary>
    /// Shared by the standard search items and every shortcut. The sender is the clicked item, its
    /// Tag is the folder, and the group comes from the clicked link. All three are set before the
    /// display, so rename and delete act on this item.
    /// </summary>
    private void nbiSearch_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
    {
        currentItem = (NavBarItem)sender;
        currentFolder = (Folder)currentItem.Tag;
        currentGroup = e.Link.Group;

        DisplayFolderContents(currentFolder);
    }

    private void nbiExportItem_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
    {
        ExportItem();
    }

    private void nbiNewContact_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
    {
        NewContact();
    }

    private void nbiImportTransactions_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
    {
        // Opens the same modeless import form as File > Import Transactions.
        frmImport form = new();
        form.Show();
    }

    private void nbiNewTransaction_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
    {
        NewTransaction();
    }

    #endregion
}

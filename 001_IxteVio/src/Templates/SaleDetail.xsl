<?xml version="1.0" encoding="utf-8"?>
<!-- Sale Detail over the Report XML of the sales of one auction number. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:template match="/Report">
    <html>
      <head><title>Sale Detail</title></head>
      <body>
        <h1>Sale Detail</h1>
        <p><xsl:value-of select="Seller/Name" /></p>
        <xsl:if test="not(ReportSales/ReportSale)">
          <p>No sale has this auction number.</p>
        </xsl:if>
        <xsl:for-each select="ReportSales/ReportSale">
          <h2>Auction <xsl:value-of select="Sale/AuctionNumber" /></h2>
          <p>
            Date Sold: <xsl:value-of select="substring(Sale/DateSold, 1, 10)" /><br />
            Status: <xsl:value-of select="Sale/Status" /><br />
            Quantity: <xsl:value-of select="Sale/Quantity" /><br />
            Item: <xsl:value-of select="InventoryItem/ItemNumber" /> - <xsl:value-of select="InventoryItem/Name" /><br />
            Customer: <xsl:value-of select="Customer/Name" />
            <xsl:text> </xsl:text><xsl:value-of select="Customer/Email" />
          </p>
          <table border="1" cellpadding="4">
            <tr>
              <th>Date</th>
              <th>Account</th>
              <th>Description</th>
              <th>Type</th>
              <th>Amount</th>
            </tr>
            <xsl:for-each select="AccountTransactions/AccountTransaction">
              <tr>
                <td><xsl:value-of select="substring(TransactionDate, 1, 10)" /></td>
                <td><xsl:value-of select="AccountName" /></td>
                <td><xsl:value-of select="Description" /></td>
                <td><xsl:value-of select="Type" /></td>
                <td align="right"><xsl:value-of select="format-number(Amount, '#,##0.00')" /></td>
              </tr>
            </xsl:for-each>
            <xsl:if test="not(AccountTransactions/AccountTransaction)">
              <tr><td colspan="5">No transactions for this sale.</td></tr>
            </xsl:if>
          </table>
          <table cellpadding="4">
            <tr><td>Gross</td><td align="right"><xsl:value-of select="format-number(Gross, '#,##0.00')" /></td></tr>
            <tr><td>Expense</td><td align="right"><xsl:value-of select="format-number(Expense, '#,##0.00')" /></td></tr>
            <tr><td>Net</td><td align="right"><xsl:value-of select="format-number(Net, '#,##0.00')" /></td></tr>
            <tr><td>Cost</td><td align="right"><xsl:value-of select="format-number(Cost, '#,##0.00')" /></td></tr>
            <tr><th align="left">Profit</th><th align="right"><xsl:value-of select="format-number(Profit, '#,##0.00')" /></th></tr>
          </table>
          <hr />
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>

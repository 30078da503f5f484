<?xml version="1.0" encoding="utf-8"?>
<!-- Transaction report over the Report XML of the transactions in a date range. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:template match="/Report">
    <html>
      <head><title>Transaction Report</title></head>
      <body>
        <h1>Transaction Report</h1>
        <p><xsl:value-of select="Seller/Name" /></p>
        <table border="1" cellpadding="4">
          <tr>
            <th>Date</th>
            <th>Account</th>
            <th>Auction Number</th>
            <th>Description</th>
            <th>Type</th>
            <th>Amount</th>
          </tr>
          <xsl:for-each select="ReportSales/ReportSale/AccountTransactions/AccountTransaction">
            <tr>
              <td><xsl:value-of select="substring(TransactionDate, 1, 10)" /></td>
              <td><xsl:value-of select="AccountName" /></td>
              <td><xsl:value-of select="AuctionNumber" /></td>
              <td><xsl:value-of select="Description" /></td>
              <td><xsl:value-of select="Type" /></td>
              <td align="right"><xsl:value-of select="format-number(Amount, '#,##0.00')" /></td>
            </tr>
          </xsl:for-each>
          <xsl:if test="not(ReportSales/ReportSale/AccountTransactions/AccountTransaction)">
            <tr><td colspan="6">No transactions in this period.</td></tr>
          </xsl:if>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
